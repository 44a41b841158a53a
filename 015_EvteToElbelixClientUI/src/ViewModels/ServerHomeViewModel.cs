/*
 * Drives the home screen for one connected server: a sidebar with an All entry, an optional
 * Favorites entry and the server's entitlement folders, a nested region that shows the chosen list
 * or the folder editor, and a top menu for help, about, update, plugins, settings and
 * disconnecting. OnNavigatedTo takes the server from the navigation parameters and must run before
 * the sidebar lists, commands or selection setters are used, because they all read that server.
 * Choosing a sidebar entry navigates the nested region, and folder and home selections clear each
 * other. Folder changes arrive as aggregated events, after which the cached folder list is dropped
 * and rebuilt lazily.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Infra;
using Application = System.Windows.Application;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

/// <summary>
/// IsNavigationTarget returns true, so the region navigation service reuses one instance for every
/// navigation to this view and calls OnNavigatedTo with the server parameter each time.
/// </summary>
public class ServerHomeViewModel : BindableBase, INavigationAware
{
    private readonly IRegionManager                   regionManager;
    private readonly IPreference                      preference;
    private readonly IGroupPolicies                   groupPolicies;
    private readonly ILogger                          logger;
    private readonly IApplicationResources            applicationResources;
    private readonly IContentDialogService            contentDialogService;
    private readonly IServerService                   serverService;
    private readonly IClientService                   clientService;
    private readonly IEventAggregator                 eventAggregator;
    private readonly IStringLocalizer                 localizer;
    private readonly IFileInstallationService         fileInstallationService;
    private readonly IServerSettingsViewService       serverSettingsViewService;
    private readonly IEntitlementItemService          entitlementItemService;
    private readonly IAutoUpdateService               autoUpdateService;
    /// <summary>
    /// Built lazily by EntitlementFolderItems; setting it to null and raising that property's
    /// change makes bindings read it again, which rebuilds the list from the server.
    /// </summary>
    private          ObservableCollection<EntitlementFolderItem> entitlementFolderItems;
    private          ObservableCollection<ServerHomeItem>        serverHomeItems;
    private          DelegateCommand                             helpCommand;
    private          DelegateCommand                             aboutCommand;
    private          DelegateCommand                             autoUpdateCommand;
    private          DelegateCommand                             fileInstallationCommand;
    private          DelegateCommand                             settingsCommand;
    private          DelegateCommand                             titanLogoutCommand;
    private          DelegateCommand                             disconnectCommand;
    private          EntitlementFolderItem                       selectedItem;
    /// <summary>
    /// Survives navigating away, so OnNavigatedTo can restore selectedItem from it instead of
    /// rebuilding the sidebar. The sign-out, logout and disconnect paths clear it so the next visit
    /// starts fresh.
    /// </summary>
    private          EntitlementFolderItem                       lastSelectedItem;
    private          ServerHomeItem                              selectedServerHomeItem;
    private          IAboutViewService                           aboutViewService;
    private          IServer                                     server;
    private          IRegionNavigationJournal                    journal;
    private          DelegateCommand                             sidebarCollapseCommand;
    private          DelegateCommand<EntitlementFolderItem>      editCommand;
    private          DelegateCommand<EntitlementFolderItem>      deleteFolderCommand;
    private          DelegateCommand                             signOutCommand;
    private          bool                                        sideBarCollapsed;
    /// <summary>
    /// Name of the last real folder opened, used by OnCancelEntitlementFolderEvent to return to it;
    /// choosing the add-new entry never sets it.
    /// </summary>
    private          string                                      lastSelectItemName;

    // Navigation Host
    public string RegionName => "ServerHomeViewRegion";

    /// <summary>
    /// Init-only, so it changes only through an object initializer; otherwise the constructor
    /// stores its own scoped manager here.
    /// </summary>
    public IRegionManager RegionManager
    {
        get => regionManager;
        init => SetProperty(ref regionManager, value);
    }

    public string SignedInUPN      => server?.SignedInUPN;
    public string SignedInUserName => server?.SignedInUserName;

    public Geometry CollapseIcon =>
        SideBarCollapsed
            ? applicationResources.Lookup<Geometry>("CollapseRightIcon/2px")
            : applicationResources.Lookup<Geometry>("CollapseLeftIcon/2px");

    public DelegateCommand SidebarCollapseCommand =>
        sidebarCollapseCommand ??= new DelegateCommand(OnSidebarCollapse);

    private void OnSidebarCollapse() => SideBarCollapsed = !sideBarCollapsed;

    public string CollapseButtonToolTip => sideBarCollapsed ? Resources.ExpandSidebar_Text : Resources.CollapseSidebar_Text;

    public Thickness CollapseButtonMargin =>
        sideBarCollapsed
            ? new Thickness(0, 0, 20, 0)
            : new Thickness(0, 0, 5,  0);

    public bool SideBarCollapsed
    {
        get => sideBarCollapsed;
        set
        {
            // The extra notifications refresh every property computed from the collapsed flag,
            // because those getters have no backing fields and raise nothing themselves.
            SetProperty(ref sideBarCollapsed, value);
            RaisePropertyChanged();
            RaisePropertyChanged(nameof(ShowFolderText));
            RaisePropertyChanged(nameof(ShowSeperateLine));
            RaisePropertyChanged(nameof(CollapseIcon));
            RaisePropertyChanged(nameof(CollapseButtonToolTip));
            RaisePropertyChanged(nameof(CollapseButtonMargin));
        }
    }

    /// <summary>
    /// Folders show only when all three checks pass; `is not true` lets a null anonymous flag or a
    /// null policy count as permitted, while `== true` needs the server to report folders enabled,
    /// so a null server yields false.
    /// </summary>
    public bool IsFolderFeatureEnabled => server?.IsAnonymousAuthenticated is not true
                                          && server?.IsEntitlementFoldersEnabled == true
                                          && groupPolicies.DisableEntitlementFolderFeature is not true;

    /// <summary>
    /// Both tests must pass: the offered version must differ from the one the user skipped and sort
    /// after the running build. The build text is rewritten first, so "A(B)" becomes "A-B". If
    /// NewVersion is null both lifted results are null; null != 0 is true but null &gt; 0 is false,
    /// so the result is false.
    /// </summary>
    public bool ClientHasNewVersion => autoUpdateService.NewVersion?.CompareTo(preference.SkippedVersion)          != 0
                                       && autoUpdateService.NewVersion?.CompareTo(clientService.ProductBuild.Replace("(", "-").Replace(")", "")) > 0;

    /// <summary>
    /// Marks the overflow icon whenever a client update or a plugin update is pending.
    /// </summary>
    public bool IsCustomizedOverflowIcon => ClientHasNewVersion || PluginUpdateNewVersionVisible;

    /// <summary>
    /// Shown unless policy sets AutoUpdateAllowed to false, and only while no newer client version
    /// is known.
    /// </summary>
    public bool AutoUpdateVisiable => groupPolicies.AutoUpdateAllowed != false && ClientHasNewVersion == false;

    public bool PluginUpdateVisible           => fileInstallationService.PluginsAvailable;
    public bool PluginUpdateNewVersionVisible => !fileInstallationService.AreFilesUpToDate;

    public DelegateCommand FileInstallationCommand =>
        fileInstallationCommand ??= new DelegateCommand(() => fileInstallationService.ShowDialog());

    /// <summary>
    /// IsCustomizedOverflowIcon is raised too because it is computed from
    /// PluginUpdateNewVersionVisible.
    /// </summary>
    private void RequeryPluginUpdate()
    {
        RaisePropertyChanged(nameof(PluginUpdateNewVersionVisible));
        RaisePropertyChanged(nameof(PluginUpdateVisible));
        RaisePropertyChanged(nameof(IsCustomizedOverflowIcon));
    }

    /// <summary>
    /// The service refreshes its file state first, so the requeried getters read the updated
    /// values.
    /// </summary>
    private void InvalidatePluginUpdate()
    {
        fileInstallationService.UpdateFiles();
        RequeryPluginUpdate();
    }

    /// <summary>
    /// Forgets the remembered folder before disconnecting so a later navigation here rebuilds the
    /// sidebar instead of restoring an old selection.
    /// </summary>
    public DelegateCommand SignOutCommand => signOutCommand ??= new DelegateCommand(
        () =>
        {
            lastSelectedItem = null;
            serverService.RequestDisconnect(server);
        });

    /// <summary>
    /// Folder captions appear only while the sidebar is expanded; when it is collapsed the
    /// separator line appears instead, and neither shows without the folder feature.
    /// </summary>
    public bool ShowFolderText => IsFolderFeatureEnabled && sideBarCollapsed == false;

    public bool ShowSeperateLine => IsFolderFeatureEnabled && sideBarCollapsed;

    /// <summary>
    /// Builds a view for each of the server's entitlements that is not an application session, then
    /// keeps only those in the named folder. Without a server or in Ws1 mode the result is empty.
    /// The folder editor receives this as its starting content.
    /// </summary>
    public ObservableCollection<IEntitlementView> GetEntitlements(string entitlementFolderName)
    {
        var entitlementViews = new ObservableCollection<IEntitlementView>();

        if (server != null && server.IsWs1Mode == false)
        {
            foreach (var item in server.GetEntitlements())
            {
                if (item.IsApplicationSession == false)
                {
                    var entitlementView = entitlementItemService.CreateEntitlementView(item, server);
                    entitlementViews.Add(entitlementView);
                }
            }
        }

        return new ObservableCollection<IEntitlementView>(entitlementViews.Where(item => item.Entitlement.IsItemInEntitlementFolder(entitlementFolderName)));
    }

    /// <summary>
    /// Opens the editor for an existing folder (newCreated false) with its current entitlements,
    /// then clears the folder cache and both selections through their fields, so no setter fires a
    /// second navigation that would replace the editor.
    /// </summary>
    public DelegateCommand<EntitlementFolderItem> EditCommand =>
        editCommand ??= new DelegateCommand<EntitlementFolderItem>(async item =>
        {
            var entitlements = GetEntitlements(item.Name);
            regionManager?.RequestNavigate(RegionName, "CreateOrEditEntitlementFolderView", CreateNavigationParametersForEditFolder(entitlements, item.Name, false));
            entitlementFolderItems = null;
            RaisePropertyChanged(nameof(EntitlementFolderItems));
            selectedItem           = null;
            lastSelectedItem       = null;
            selectedServerHomeItem = null;
            RaisePropertyChanged(nameof(SelectedItem));
            RaisePropertyChanged(nameof(SelectedServerHomeItem));
        });

    public DelegateCommand<EntitlementFolderItem> DeleteFolderCommand =>
        deleteFolderCommand ??= new DelegateCommand<EntitlementFolderItem>(
            async item =>
            {
                // ConfigureAwait(true) resumes on the UI context, keeping the server update,
                // navigation and bound property notifications below on the UI thread.
                var result = await ShowContentDialogAsync(Resources.DeleteEntitlementFolder_Text, Resources.DeleteEntitlementFolderDesc_Text, Resources.YES_Text, Resources.Cancel_Text).ConfigureAwait(true);
                if (result == ContentDialogResult.Primary)
                {
                    server.UpdateEntitlementFolder(item.Name, item.Name, null);
                    // This view model also subscribes to this event, so
                    // OnDeleteEntitlementFolderEvent handles it as well, rebuilding the folder
                    // list and selecting the first home entry.
                    eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Publish(
                        new EntitlementFolderUpdateEventArgs
                        {
                            ActionType = EntitlementFolderActions.DeleteFolder
                        });
                    // After a deletion the region falls back to the All list, and LastUsedViewType
                    // records that on the server.
                    server.LastUsedViewType = "AllView";
                    var parameters = CreateNavigationParametersForEntitlement();
                    regionManager?.RequestNavigate(RegionName, "EntitlementsView", parameters);
                    // Fields are cleared directly so no selection setter starts another
                    // navigation.
                    selectedItem     = null;
                    lastSelectedItem = null;
                    entitlementFolderItems = null;
                    RaisePropertyChanged(nameof(EntitlementFolderItems));
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            });

    // Sidebar: EntitlementFolder selection
    public EntitlementFolderItem SelectedItem
    {
        get => selectedItem;
        set
        {
            SetProperty(ref selectedItem, value);
            // Also copied when null, so clearing the selection clears what OnNavigatedTo would
            // restore.
            lastSelectedItem = selectedItem;
            if (RegionName != null && selectedItem != null)
            {
                server.LastUsedViewType  = "AllView";

                var entitlementFolderCount = EntitlementFolderItems.Count;
                // The last entry is the add-new item that CreateEntitlementFolderItems appends, so
                // this tells a real folder from the create action. Example: with folders A and B
                // the list is A, B, add-new; picking B (index 1) opens FolderEntitlementsView,
                // picking index 2 opens the editor.
                if (selectedItem != EntitlementFolderItems[entitlementFolderCount - 1])
                {
                    // Only real folders are recorded, so a cancelled edit can return to the folder
                    // that was open before.
                    lastSelectItemName = selectedItem.Name;
                    var parameters = CreateNavigationParameters(selectedItem);
                    regionManager?.RequestNavigate(RegionName, "FolderEntitlementsView", parameters);
                }
                else
                {
                    // No entitlements, an empty name and newCreated true ask the editor for a new
                    // folder.
                    var parameters = CreateNavigationParametersForEditFolder(null, "", true);
                    regionManager?.RequestNavigate(RegionName, "CreateOrEditEntitlementFolderView", parameters);
                }
                // Home and folder selections are exclusive; this field is cleared without its
                // setter so no navigation to the entitlement list follows.
                selectedServerHomeItem = null;
                RaisePropertyChanged(nameof(SelectedServerHomeItem));
            }
        }
    }

    public ServerHomeItem SelectedServerHomeItem
    {
        get => selectedServerHomeItem;
        set
        {
            SetProperty(ref selectedServerHomeItem, value);
            if (RegionName != null && selectedServerHomeItem != null)
            {
                // Entries are told apart by their localized captions, the same resource strings
                // CreateServerHomeItems uses, so the two must stay equal. LastUsedViewType stores
                // the choice on the server for OnNavigatedTo, and EntitlementsView receives only
                // the server.
                if (selectedServerHomeItem.Name == Resources.ServerHomeAll_Text)
                {
                    server.LastUsedViewType = "AllView";
                    var parameters = CreateNavigationParametersForEntitlement();
                    regionManager?.RequestNavigate(RegionName, "EntitlementsView", parameters);
                }
                else if (selectedServerHomeItem.Name == Resources.ServerHomeFavorites_Text)
                {
                    server.LastUsedViewType = "FavoriteView";
                    var parameters = CreateNavigationParametersForEntitlement();
                    regionManager?.RequestNavigate(RegionName, "EntitlementsView", parameters);
                }

                // The folder selection field is cleared so the folder setter does not navigate
                // again.
                selectedItem     = null;
                lastSelectedItem = null;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }
    }

    /// <summary>
    /// The dialog is owned by the main window, and the task completes with the result of the button
    /// the user pressed.
    /// </summary>
    public Task<ContentDialogResult> ShowContentDialogAsync(string title, string content,
        string primaryButton = null, string secondaryButton = null,
        ContentDialogButton defaultButton = ContentDialogButton.Primary)
    {
        var dialog = contentDialogService.CreateReadableContentDialog(title, content);

        dialog.PrimaryButtonText   = primaryButton;
        dialog.SecondaryButtonText = secondaryButton;
        dialog.DefaultButton       = defaultButton;

        return contentDialogService.ShowAsync(dialog, Application.Current.MainWindow, this);
    }

    public DelegateCommand HelpCommand => helpCommand ??= new DelegateCommand(Help);

    // Top menu: Help
    private void Help()
    {
        // A group policy URL takes precedence over the client's URL. Errors from opening the link
        // are logged and not rethrown, so they do not propagate out of the command.
        var helpLink = groupPolicies.HelpURL ?? clientService.HelpURL;

        try
        {
            helpLink.OpenUri();
        }
        catch (Exception e)
        {
            logger.For().Error("Failed to open help link '{HelpLink}' because of error '{ExceptionMessage}'.", helpLink, e.Message);
        }
    }

    public DelegateCommand AboutCommand => aboutCommand ??= new DelegateCommand(About);

    // Top menu: About
    private void About()
    {
        aboutViewService?.NavigateToPage();
    }

    public DelegateCommand AutoUpdateCommand => autoUpdateCommand ??= new DelegateCommand(AutoUpdate);

    // Top menu: AutoUpdate
    private void AutoUpdate()
    {
        // Only publishes; the update check itself is left to the subscribers of
        // CheckForAutoUpdateEvent.
        eventAggregator.GetEvent<CheckForAutoUpdateEvent>()?.Publish();
    }

    public DelegateCommand SettingsCommand => settingsCommand ??= new DelegateCommand(this.Settings);

    // Top menu: Settings
    private void Settings()
    {
        // Opens the General page of the settings for the current server.
        serverSettingsViewService.NavigateToPage(server, SettingType.General, null);
    }

    public DelegateCommand TitanLogoutCommand => titanLogoutCommand ??= new DelegateCommand(TitanLogout);

    // Top menu: Titan Logout
    private void TitanLogout()
    {
        lastSelectedItem = null;
        serverService.RequestDisconnect(server);
    }

    public DelegateCommand DisconnectCommand => disconnectCommand ??= new DelegateCommand(Disconnect);

    // Top menu: Disconnect
    private void Disconnect()
    {
        lastSelectedItem = null;
        // Same as SignOutCommand except that false is passed as the second argument to
        // RequestDisconnect.
        serverService.RequestDisconnect(server, false);
    }

    public ServerHomeViewModel(IPreference                  preference,
                               IGroupPolicies               groupPolicies,
                               IApplicationResources        applicationResources,
                               IRegionManager               regionManager,
                               ILogger                      logger,
                               IServerService               serverService,
                               IClientService               clientService,
                               IEventAggregator             eventAggregator,
                               IAboutViewService            aboutViewService,
                               IContentDialogService        contentDialogService,
                               IAutoUpdateService           autoUpdateService,
                               IFileInstallationService     fileInstallationService,
                               IServerSettingsViewService   serverSettingsViewService,
                               IStringLocalizer             localizer,
                               IEntitlementItemService      entitlementItemService)
    {
        // A separate region manager keeps ServerHomeViewRegion apart from the regions of the
        // window hosting this view; folder views receive it through the "regionManager" navigation
        // parameter.
        this.regionManager      = regionManager.CreateRegionManager();
        this.preference         = preference;
        this.groupPolicies      = groupPolicies;
        this.logger             = logger;
        this.applicationResources = applicationResources;
        this.serverService      = serverService;
        this.clientService      = clientService;
        this.eventAggregator    = eventAggregator;
        this.aboutViewService    = aboutViewService;
        this.autoUpdateService   = autoUpdateService;
        this.fileInstallationService = fileInstallationService;
        this.localizer           = localizer;
        this.contentDialogService = contentDialogService;
        this.serverSettingsViewService = serverSettingsViewService;
        this.entitlementItemService = entitlementItemService;

        // Handle EntitlementFolderUpdateEvent event
        this.eventAggregator.GetEvent<EntitlementFolderUpdateEvent>()?.Subscribe(args =>
        {
            // Results of the folder editor come back through this event; each handler drops the
            // cached folder list and then decides what the sidebar selects. UIThread delivery is
            // needed because the handlers raise bound property changes and navigate.
            switch (args.ActionType)
            {
                case EntitlementFolderActions.AddFolder:
                    OnAddEntitlementFolderEvent(args.EntitlementFolderName);
                    break;
                case EntitlementFolderActions.DeleteFolder:
                    OnDeleteEntitlementFolderEvent();
                    break;
                case EntitlementFolderActions.CancelFolder:
                    OnCancelEntitlementFolderEvent(args.EntitlementFolderName);
                    break;
                case EntitlementFolderActions.EditFolder:
                    OnEditEntitlementFolderEvent();
                    break;
            }
        }, ThreadOption.UIThread);

        this.eventAggregator.GetEvent<NewVersionAvailableEvent>()?.Subscribe(_ =>
        {
            // Both version events only re-evaluate the computed update flags; the values come from
            // the auto-update service and the preference.
            RaisePropertyChanged(nameof(ClientHasNewVersion));
            RaisePropertyChanged(nameof(AutoUpdateVisiable));
            RaisePropertyChanged(nameof(IsCustomizedOverflowIcon));
        }, ThreadOption.UIThread);

        this.eventAggregator.GetEvent<NewVersionSkipEvent>()?.Subscribe(() =>
        {
            RaisePropertyChanged(nameof(ClientHasNewVersion));
            RaisePropertyChanged(nameof(AutoUpdateVisiable));
            RaisePropertyChanged(nameof(IsCustomizedOverflowIcon));
        }, ThreadOption.UIThread);

        // Handle FileInstallInfoAllReady event
        this.eventAggregator.GetEvent<FileInstallInfoAllReadyEvent>()?.Subscribe(_ =>
        {
            // Files are initialized once the install info is ready, before the plugin flags are
            // requeried. The trailing true in this and the next subscription keeps a strong
            // reference to the handler, unlike the weakly held subscriptions above.
            fileInstallationService.InitFiles();
            RequeryPluginUpdate();
        }, ThreadOption.UIThread, true);

        // Handle FileInstallAllDone event
        this.eventAggregator.GetEvent<FileInstallAllDoneEvent>()?.Subscribe(_ => { InvalidatePluginUpdate(); }, ThreadOption.UIThread, true);

        // Handle ServerLoggedOut event
        this.eventAggregator.GetEvent<ServerLoggedOutEvent>()?.Subscribe(s =>
        {
            // Goes through the setter, which with null only clears the selection and navigates
            // nowhere.
            SelectedItem     = null;
            lastSelectedItem = null;
        }, ThreadOption.UIThread);
    }

    /// <summary>
    /// Rebuilds the folder list, then selects the new folder by name, which through the setter
    /// navigates to it; FindFolderItem returns the current selection instead if one exists.
    /// </summary>
    private void OnAddEntitlementFolderEvent(string folderName)
    {
        entitlementFolderItems = null;
        RaisePropertyChanged(nameof(EntitlementFolderItems));
        if (EntitlementFolderItems?.Any() == true)
        {
            SelectedItem = FindFolderItem(folderName);
        }
    }

    private void OnDeleteEntitlementFolderEvent()
    {
        entitlementFolderItems = null;
        RaisePropertyChanged(nameof(EntitlementFolderItems));
        // The first home entry is All, and setting it navigates to the full list.
        SelectedServerHomeItem = ServerHomeItems.First();
    }

    private void OnCancelEntitlementFolderEvent(string folderName)
    {
        entitlementFolderItems = null;
        RaisePropertyChanged(nameof(EntitlementFolderItems));
        // An empty or null name returns to All. Otherwise the previously opened folder is
        // reselected through lastSelectItemName, falling back to All when no name is known or no
        // folders exist.
        if (string.IsNullOrEmpty(folderName))
        {
            SelectedServerHomeItem = ServerHomeItems.First();
            return;
        }

        if (EntitlementFolderItems?.Any() == true)
        {
            if (!string.IsNullOrEmpty(lastSelectItemName))
                SelectedItem = FindFolderItem(lastSelectItemName);
            else
            {
                SelectedServerHomeItem = ServerHomeItems.First();
            }
        }
        else
        {
            SelectedServerHomeItem = ServerHomeItems.First();
        }
    }

    private void OnEditEntitlementFolderEvent()
    {
        // Both selections and the folder cache are cleared through fields, so the region keeps
        // whatever it shows and the next read of EntitlementFolderItems rebuilds the list.
        selectedItem           = null;
        lastSelectedItem       = null;
        selectedServerHomeItem = null;
        entitlementFolderItems = null;
        RaisePropertyChanged(nameof(EntitlementFolderItems));
        RaisePropertyChanged(nameof(SelectedItem));
        RaisePropertyChanged(nameof(SelectedServerHomeItem));
    }

    /// <summary>
    /// True for anonymous sessions or when policy hides favorites; CreateServerHomeItems then omits
    /// the Favorites entry, and OnNavigatedTo does not index it.
    /// </summary>
    public bool IsFavoriteModeDisabled => server?.IsAnonymousAuthenticated == true
                                          || groupPolicies.HideFavoriteInToolbar == true;

    public bool IsNavigationTarget(NavigationContext navigationContext) => true;

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        journal = navigationContext.NavigationService.Journal;

        // Receive parameters from navigation.
        var parameters = navigationContext.Parameters;
        // Every later member reads this server, and it is replaced on each navigation to this
        // view.
        server = parameters.GetValue<IServer>(("server"));

        RequeryPluginUpdate();

        // When a folder was open before leaving, only the field is restored, so the region keeps
        // its content and no navigation repeats. Otherwise both lists are discarded so they are
        // rebuilt for the new server and current policies.
        if (lastSelectedItem != null)
        {
            selectedItem                         = lastSelectedItem;
        }
        else
        {
            ResetEntitlementFolderItems();
            ResetServerHomeItems();
            if (server.LastUsedViewType.IsFavoriteView() && IsFavoriteModeDisabled == false)
            {
                // Index 1 is Favorites, which CreateServerHomeItems adds only when
                // IsFavoriteModeDisabled is false, the same condition checked here; setting the
                // property navigates to the list.
                SelectedServerHomeItem   = ServerHomeItems[1];
            }
            else
            {
                // The first entry is All, and the setter navigates to the full list.
                SelectedServerHomeItem   = ServerHomeItems.FirstOrDefault();
            }
        }

        RaisePropertyChanged(nameof(IsFolderFeatureEnabled));
        RaisePropertyChanged(nameof(SideBarCollapsed));
        RaisePropertyChanged(nameof(ShowFolderText));
        RaisePropertyChanged(nameof(SignedInUPN));
        RaisePropertyChanged(nameof(SignedInUserName));
    }

    // EntitlementFolderItem finder
    private EntitlementFolderItem FindFolderItem(string folderName)
    {
        // An existing selection wins over the name. SingleOrDefault returns null when no folder
        // has that name and throws InvalidOperationException if more than one does.
        if (SelectedItem != null)
            return SelectedItem;

        return EntitlementFolderItems.SingleOrDefault(item => item.Name == folderName);
    }

    // Source data of the folder list
    public ObservableCollection<EntitlementFolderItem> EntitlementFolderItems => entitlementFolderItems ??= CreateEntitlementFolderItems();

    /// <summary>
    /// Returns null without a server and an empty list in Ws1 mode. Otherwise it lists each
    /// non-null folder name not starting with "/", in the server's order, and appends the add-new
    /// entry last, which the SelectedItem setter depends on.
    /// </summary>
    protected ObservableCollection<EntitlementFolderItem> CreateEntitlementFolderItems()
    {
        if (server == null)
            return null;

        var items = new ObservableCollection<EntitlementFolderItem>();
        if (server != null && server.IsWs1Mode == false)
        {
            var entitlementFolders = server.GetEntitlementFolders();
            foreach (var folder in entitlementFolders)
            {
                if (folder != null && folder.StartsWith("/") == false)
                {
                    items.Add(new EntitlementFolderItem(folder, server)
                    {
                        Image = applicationResources.Lookup<Geometry>("EntitlementFoldersIcon/2px"),
                        IsCreateNewFolderItem = false
                    });
                }
            }

            items.Add(new EntitlementFolderItem(Resources.ServerHomeAddNewEntitlementFolders_Text, server)
            {
                Image = applicationResources.Lookup<Geometry>("AddEntitlementFolder/2px"),
                IsCreateNewFolderItem = true
            });
        }
        return items;
    }

    public ObservableCollection<ServerHomeItem> ServerHomeItems => serverHomeItems ??= CreateServerHomeItems();

    /// <summary>
    /// All comes first and Favorites second when allowed; OnNavigatedTo and the delete and cancel
    /// handlers depend on this order.
    /// </summary>
    protected ObservableCollection<ServerHomeItem> CreateServerHomeItems()
    {
        if (server == null)
            return null;

        var items = new ObservableCollection<ServerHomeItem>();
        if (server != null && server.IsWs1Mode == false)
        {
            items.Add(new ServerHomeItem(Resources.ServerHomeAll_Text)
            {
                Image = applicationResources.Lookup<Geometry>("ServerHomeIcon/2px")
            });
            if (IsFavoriteModeDisabled == false)
            {
                items.Add(new ServerHomeItem(Resources.ServerHomeFavorites_Text)
                {
                    Image = applicationResources.Lookup<Geometry>("FavoriteIcon/2px")
                });
            }
        }

        return items;
    }

    /// <summary>
    /// Raising the change after nulling the cache makes bindings read the property again, which
    /// rebuilds the list.
    /// </summary>
    protected void ResetEntitlementFolderItems()
    {
        entitlementFolderItems = null;
        RaisePropertyChanged(nameof(EntitlementFolderItems));
    }

    protected void ResetServerHomeItems()
    {
        serverHomeItems = null;
        RaisePropertyChanged(nameof(ServerHomeItems));
    }

    /// <summary>
    /// The folder view receives the server, the folder name and this view model's own region
    /// manager.
    /// </summary>
    protected NavigationParameters CreateNavigationParameters(EntitlementFolderItem item)
    {
        var parameters = new NavigationParameters();

        parameters.Add("server", server);
        parameters.Add("name", item.Name);
        parameters.Add("regionManager", regionManager);

        return parameters;
    }

    protected NavigationParameters CreateNavigationParametersForEntitlement()
    {
        var parameters = new NavigationParameters();

        parameters.Add("server", server);

        return parameters;
    }

    protected NavigationParameters CreateNavigationParametersForNewEntitlementFolder()
    {
        var parameters = new NavigationParameters();

        parameters.Add("server", server);

        return parameters;
    }

    /// <summary>
    /// For a new folder SelectedItem passes null entitlements, an empty name and true; EditCommand
    /// passes the folder's current content, its name and false.
    /// </summary>
    protected NavigationParameters CreateNavigationParametersForEditFolder(ObservableCollection<IEntitlementView> entitlements, string name, bool newCreated)
    {
        var parameters = new NavigationParameters();

        parameters.Add("server", server);
        parameters.Add("entitlements", entitlements);
        parameters.Add("name", name);
        parameters.Add("newCreated", newCreated);

        return parameters;
    }
}
