/*
 * Shows the per-server settings page, either navigated into a region or opened as a dialog. Both
 * entry points take the server from the parameters, reload preferences, rebuild the list of
 * setting categories and select one. Selecting a category makes the base class navigate the scoped
 * region to that category's view. Navigating away or closing the dialog saves the server's
 * preferences and deactivates the child views. Which categories appear depends on the signed-in
 * user, group policies and the server's entitlements, and every child view receives the server
 * plus the item's associated data.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class ServerSettingsViewModel : SettingsViewModelBase, INavigationAware, IDialogAware
    {
        private readonly IPreference preference;
        private readonly IGroupPolicies groupPolicies;
        private readonly ILogger logger;
        private readonly IApplicationResources applicationResources;
        private IServer server;
        private IRegionNavigationJournal journal;
        private DelegateCommand goBackCommand;
        private bool dialogMode = false;

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Name of the region inside the scoped region manager that hosts the selected category's
        /// view.
        /// </summary>
        public override string RegionName { get; } = "ServerSettings";

        public DelegateCommand GoBackCommand {
            get => goBackCommand ??= new DelegateCommand(GoBack);
        }

        public string Title { get => Resources.ApplicationName; }

        private void GoBack()
        {
            // The journal is assigned only in OnNavigatedTo, so an instance opened only as a
            // dialog has none.
            journal.GoBack();
        }

        /// <summary>
        /// The base class receives a child region manager, so the "ServerSettings" region is scoped
        /// to this page.
        /// </summary>
        public ServerSettingsViewModel(IPreference preference,
                                       IGroupPolicies groupPolicies,
                                       IApplicationResources applicationResources,
                                       IRegionManager regionManager,
                                       ILogger logger) : base(regionManager.CreateRegionManager(), logger)
        {
            this.preference = preference;
            this.groupPolicies = groupPolicies;
            this.logger = logger;
            this.applicationResources = applicationResources;
        }

        #region INavigationAware

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Preferences are persisted on every navigation away, not only on an explicit save.
            SavePreferences();

            IRegion region = RegionManager.Regions[RegionName];
            foreach (var view in region.ActiveViews)
            {
                region.Deactivate(view);
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Kept so that GoBackCommand can return to the previous page.
            journal = navigationContext.NavigationService.Journal;
            // A page reached by navigation is not a dialog; the view can bind to DialogMode to
            // adjust its layout.
            DialogMode = false;
            var parameters = navigationContext.Parameters;
            // The server must be set before LoadPreferences, because rebuilding the items calls
            // CreateSettingItems, which returns null without a server.
            server = parameters.GetValue<IServer>("server");
            LoadPreferences();
            // Setting SelectedItem makes the base class navigate to that item's view.
            // FindSettingItem falls back to the previous selection, or to the first item, when the
            // requested one is absent.
            SelectedItem = FindSettingItem(parameters.GetValue<SettingType>("selectedItemType"), parameters.GetValue<string>("selectedItemName"));
        }

        #endregion

        #region IDialogAware

        /// <summary>
        /// Gets a value indicating whether the view model can be closed when the view is closed by the user via the Title Bar close button. Returning <c>false</c> will prevent 
        /// the window from closing.
        /// </summary>
        /// <returns>A <see cref="bool"/> indicating whether the window can close or not. Returns <c>true</c> by default.</returns>
        /// <remarks>In order to gracefully handle the case of the user closing the window via the title bar close button, implement your conditional logic for this scenario here.</remarks>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Closing the dialog saves in the same way as navigating away.
            SavePreferences();
        }

        public bool DialogMode
        {
            get => dialogMode;
            set
            {
                SetProperty(ref dialogMode, value);
            }
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            DialogMode = true;
            // Same order as OnNavigatedTo: the server first, then the reload, then the selection.
            server = parameters.GetValue<IServer>("server");
            LoadPreferences();
            SelectedItem = FindSettingItem(parameters.GetValue<SettingType>("selectedItemType"), parameters.GetValue<string>("selectedItemName"));
        }

        #endregion

        private void LoadPreferences()
        {
            // Reloads stored values, replacing unsaved in-memory edits, and then clears the
            // sharing-directories dirty flag so the freshly loaded state starts out clean.
            preference.Load();
            preference.IsSharingDirectoriesDirty = false;

            // Dropping the cached list makes the next read of SettingItems rebuild it for the
            // current server.
            ResetSettingItems();
        }

        private void SavePreferences()
        {
            // Without a server nothing is saved, but the child views are still deactivated below.
            if (server != null)
            {
                preference.SaveServer(server.ServerPreference);
            }

            IRegion region = RegionManager.Regions[RegionName];
            // ToList takes a snapshot, so the loop does not enumerate the same collection that
            // Deactivate changes.
            foreach (var view in region.ActiveViews.ToList())
            {
                region.Deactivate(view);
            }
        }

        private SettingItem FindSettingItem(SettingType category, string id)
        {
            // Example: for (Desktop, "d1") the desktop item whose Id is "d1" matches, and an item
            // with a null Id matches any id in its category. If nothing matches, the current
            // selection is kept, and failing that the first item is used.
            return SettingItems.FirstOrDefault(i => i.IsKindOf(category, id)) ?? SelectedItem ?? SettingItems.First();
        }

        private SettingItem CreateItem(string title, string icon, string view, SettingType category, string id = null, object associatedData = null)
        {
            return new SettingItem(category, id)
            {
                Title = title,
                Image = applicationResources.Lookup<Geometry>(icon + "/2px"),
                View = view,
                AssociatedData = associatedData,
            };
        }

        protected override ObservableCollection<SettingItem> CreateSettingItems()
        {
            if (server == null)
            {
                return null;
            }

            ObservableCollection<SettingItem> items = new ObservableCollection<SettingItem>();

            // The General category appears only when a user principal name is signed in.
            if (!string.IsNullOrEmpty(server.SignedInUPN))
            {
                items.Add(CreateItem(Resources.General_Text, "General", "GeneralSettingView", SettingType.General));
            }

            // The drive item is left out only when both DisableSharing and DisableSDR are set and
            // true; an unset (null) policy counts as not disabled.
            if (groupPolicies.DisableSharing is bool DisableSharing
                && DisableSharing
                && groupPolicies.DisableSDR is bool DisableSDR
                && DisableSDR)
            {
            }
            else
            {
                // The icon is DriveIcon when sharing is disabled by policy and ShareIcon
                // otherwise, including when the policy is unset.
                items.Add(CreateItem(Resources.StorageDrive_Text, groupPolicies.DisableSharing ?? false ? "DriveIcon" : "ShareIcon", "StorageSharingSettingView", SettingType.DriveSharing));
            }

            // USB appears only when the policy reports true; null hides it.
            if (groupPolicies.UsbRedirInstalled ?? false)
            {
                items.Add(CreateItem(Resources.USBDevices_Text, "UsbIcon", "UsbRedirectionSettingView", SettingType.USB));
            }

            items.Add(CreateItem(Resources.Blast_Text, "BlastIcon", "BlastSettingView", SettingType.Blast));

            items.Add(CreateItem(Resources.Rtav_Title, "VideoCameraIcon", "RtavSettingView", SettingType.Rtav));

            // Printers are shown unless the policy is explicitly true.
            if (!(groupPolicies.DisableVIP ?? false))
            {
                items.Add(CreateItem(Resources.Printer_Title, "PrintersIcon", "VIPSettingView", SettingType.VIP));
            }

            // GetEntitlements is called afresh for each check and again for the desktop loop
            // below.
            if (server.GetEntitlements().Any((item) => item.IsApplication))
            {
                items.Add(CreateItem(Resources.ApplicationSetting_Text, "AppsIcon", "ApplicationSettingView", SettingType.Application));
            }

            if (server.GetEntitlements().Any(e => e.CanMultiLaunch))
            {
                items.Add(CreateItem(Resources.MultiLaunch_Text, "MultiLaunchIcon", "MultiLaunchSettingView", SettingType.MultiLaunch));
            }

            items.Add(CreateItem(Resources.Shortcuts_Text, "ForwardIcon", "ShortcutsSettingView", SettingType.Shortcuts));

            items.Add(CreateItem(Resources.Geolocation_Title, "LocationIcon", "GeolocationSharingSettingView", SettingType.GeoSharing));

            items.Add(CreateItem(Resources.CallsSharing_Title, "PhoneIcon", "CallsSharingSettingView", SettingType.CallsSharing));

            // Every entitlement that is not an application, application session or collaboration
            // gets its own desktop item. The item carries the entitlement's Id, so FindSettingItem
            // can select that particular desktop, and the entitlement itself as associated data.
            foreach (var item in server.GetEntitlements())
            {
                if (!item.IsApplication && !item.IsApplicationSession && !item.IsCollaboration)
                {
                    // In Ws1 mode, a desktop with no session found for its Id is skipped.
                    if (!(server.IsWs1Mode && server.LookupSession(item.Id) == null))
                    {
                        var icon = item.Source == EntitlementSource.W365 ? "W365Icon" : "DesktopIcon";
                        items.Add(CreateItem(item.Name, icon, "DesktopSettingView", SettingType.Desktop, item.Id, item));
                    }
                }
            }

            return items;
        }

        protected override NavigationParameters CreateNavigationParameters(SettingItem item)
        {
            var parameters = new NavigationParameters();
            // These keys are "Server" and "Data", which differ in case and name from the "server"
            // key this class reads.
            parameters.Add("Server", server);
            parameters.Add("Data", item.AssociatedData);
            return parameters;
        }
    }
}
