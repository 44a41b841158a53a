/*
 * Backs a navigation view that lists one server's entitlements, keeps a selection, switches
 * between all items and a favorites-only view, saves favorite order after drag and drop, and
 * surfaces update, settings, sign-out and app-resumption actions. OnNavigatedTo reads the server
 * from the navigation parameters, rebuilds EntitlementItems, derives DisplayEntitlementItems from
 * it and restores the selection. The commands, the favorite handlers and most bound properties all
 * read the server field set there. The constructor subscribes to event-aggregator events that
 * re-raise bound properties on the UI thread. The icons-ready subscription is made in
 * OnNavigatedTo and disposed in OnNavigatedFrom, so the two are expected to alternate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

using GongSolutions.Wpf.DragDrop;

using ModernWpf.Controls;

using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Contracts;

using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   internal class EntitlementsViewModel : BindableBase, INavigationAware
   {
      private readonly IServerService serverService;
      private readonly IClientService clientService;
      private readonly IEventAggregator eventAggregator;
      private readonly IFileInstallationService fileInstallationService;
      private readonly IServerSettingsViewService serverSettingsViewService;
      private readonly IEntitlementItemService entitlementItemService;
      private readonly IAutoUpdateService autoUpdateService;
      private readonly IGroupPolicies groupPolicies;
      private readonly IPreference preference;

      /// <summary>
      /// Assigned only in OnNavigatedTo from the navigation parameters; null before the first
      /// navigation, which is why most readers use the null-conditional operator.
      /// </summary>
      private IServer server;
      private IEntitlementView selectedItem;
      private DelegateCommand refreshEntitlementsCommand;
      private DelegateCommand defaultCommand;
      private DelegateCommand cancelAppResumptionCommand;
      private DelegateCommand fileInstallationCommand;
      private DelegateCommand logOffCommand;
      private DelegateCommand<AppBarButton> signOutCommand;
      private DelegateCommand settingsCommand;
      private DelegateCommand startAppResumptionCommand;
      private DelegateCommand<IEntitlementView> toggleLaunchItemFavoriteCommand;
      private FavoriteDropHandler favoriteDropHandler;

      private ObservableCollection<IEntitlementView> displayEntitlementItems;
      private bool isShowResumptionPrompt;
      /// <summary>
      /// Bound flag that the view reacts to by focusing the selected item; see
      /// ForceSelectedItemGetFocus for why it is pulsed.
      /// </summary>
      private bool selectedItemAutoFocused;

      private AttachableBehavior<ListView> entitlementsListView;
      public IAttachableBehavior EntitlementsListView
      {
         // Created on first read; the view attaches its ListView to it, and the browse handler
         // later gets that ListView back to scroll the selection into view.
         get => this.entitlementsListView ??= new AttachableBehavior<ListView>();
      }
      public bool ClientHasNewVersion
      {
         // A null NewVersion makes each CompareTo yield a null int?, and null != 0 is true but
         // null > 0 is false, so the result is false. The build string is normalised first, e.g.
         // "1.2.3(456)" becomes "1.2.3-456"; the new version must differ from the skipped one and
         // compare greater than that string.
         get => this.autoUpdateService.NewVersion?.CompareTo(this.preference.SkippedVersion) != 0 &&
                this.autoUpdateService.NewVersion?.CompareTo(this.clientService.ProductBuild.Replace("(", "-").Replace(")", "")) > 0;
      }

      public bool IsCustomizedOverflowIcon => this.ClientHasNewVersion || this.PluginUpdateNewVersionVisible;

      /// <summary>
      /// AutoUpdateAllowed is nullable, so a null policy counts as allowed; the option is also
      /// hidden while a client update is being offered.
      /// </summary>
      public bool AutoUpdateVisiable => this.groupPolicies.AutoUpdateAllowed != false && !this.ClientHasNewVersion;

      public IApplicationCommands AppCommands { get; private set; }

      public ObservableCollection<IEntitlementView> EntitlementItems { get; private set; }

      public bool SelectedItemAutoFocused
      {
         get => this.selectedItemAutoFocused;
         set => SetProperty(ref this.selectedItemAutoFocused, value);
      }

      public FavoriteDropHandler FavoriteDropHandler
      {
         // Made on first read; after each drop completes, the Ids of DisplayEntitlementItems are
         // saved to the server in their current order as the new favorite list.
         get => this.favoriteDropHandler ?? (this.favoriteDropHandler = new FavoriteDropHandler(() =>
         {
            this.server.SetFavoriteList(this.DisplayEntitlementItems.Select(item => item.Entitlement.Id).ToList());
         }));
      }
      public ObservableCollection<IEntitlementView> DisplayEntitlementItems
      {
         get => this.displayEntitlementItems;
         private set => SetProperty(ref this.displayEntitlementItems, value);
      }
      public IEntitlementView SelectedItem
      {
         get => this.selectedItem;
         set => SetProperty(ref this.selectedItem, value);
      }

      public Uri ServerUri => this.server?.Uri;

      /// <summary>
      /// With no server yet, the state reads as Trusted.
      /// </summary>
      public CertificateState ServerTrustState => this.server?.ServerTrustState ?? CertificateState.Trusted;

      public string SignedInUserName => this.server?.SignedInUserName;

      public string SignedInUPN => this.server?.SignedInUPN;

      /// <summary>
      /// Does nothing when no item is selected.
      /// </summary>
      public DelegateCommand DefaultCommand => this.defaultCommand ??= new DelegateCommand(() => this.SelectedItem?.LaunchCommand.Execute());

      public DelegateCommand LogOffCommand => this.logOffCommand ??= new DelegateCommand(() => this.serverService.RequestDisconnect(this.server, false));

      /// <summary>
      /// Closes the button's flyout before disconnecting; passes true where LogOffCommand passes
      /// false.
      /// </summary>
      public DelegateCommand<AppBarButton> SignOutCommand => this.signOutCommand ??= new DelegateCommand<AppBarButton>((AppBarButton appBarButton) =>
                                                             {
                                                                appBarButton?.Flyout.Hide();
                                                                this.serverService.RequestDisconnect(this.server, true);
                                                             });

      public DelegateCommand<IEntitlementView> ToggleLaunchItemFavoriteCommand => this.toggleLaunchItemFavoriteCommand ??= new DelegateCommand<IEntitlementView>(ToggleLaunchItemFavorite);
      /// <summary>
      /// Only in the favorites view, and only when the item's IsFavorite is now false, is it
      /// removed from the displayed list and the selection re-resolved. In that view
      /// DisplayEntitlementItems is a separate copy, so EntitlementItems keeps the item; in the all
      /// view nothing changes here.
      /// </summary>
      public void ToggleLaunchItemFavorite(IEntitlementView item)
      {
         if (this.IsFavoriteView && (item != null) && item.Entitlement.IsFavorite == false)
         {
            this.DisplayEntitlementItems.Remove(item);
            this.UpdateSelectedItem();
         }
      }

      /// <summary>
      /// True for an anonymously authenticated server or when the toolbar policy hides favorites;
      /// either case also forces IsFavoriteView to false.
      /// </summary>
      public bool IsFavoriteModeDisabled => this.server?.IsAnonymousAuthenticated == true || this.groupPolicies.HideFavoriteInToolbar == true;

      public bool IsHideServerInfo => this.server?.IsHideServerInfo == true;

      public bool IsFavoriteView
      {
         // False when there is no server, since the comparison with true fails on null.
         get => this.server?.LastUsedViewType.IsFavoriteView() == true && !this.IsFavoriteModeDisabled;
         set
         {
            // Stores the choice on the server as a string, then rebuilds the displayed list before
            // re-resolving the selection, because UpdateSelectedItem searches the new
            // DisplayEntitlementItems.
            this.server.LastUsedViewType = value ? "FavoriteView" : "AllView";
            this.RaisePropertyChanged(nameof(IsFavoriteView));
            this.UpdateDisplayEntitlementItems();
            this.UpdateSelectedItem();
            this.ForceSelectedItemGetFocus();
         }
      }

      public bool PluginUpdateVisible => this.fileInstallationService.PluginsAvailable && this.fileInstallationService.AreFilesUpToDate;

      /// <summary>
      /// Shown whenever the installation service reports files out of date; PluginUpdateVisible
      /// needs the opposite plus available plugins, so at most one of the two is true.
      /// </summary>
      public bool PluginUpdateNewVersionVisible => !this.fileInstallationService.AreFilesUpToDate;

      public DelegateCommand RefreshEntitlementsCommand => this.refreshEntitlementsCommand ??= new DelegateCommand(() => this.server?.RequestRefreshLaunchItemList(false));

      public DelegateCommand SettingsCommand => this.settingsCommand ??= new DelegateCommand(ShowSettings);

      private void ShowSettings()
      {
         // Opens settings for the selected item, or for the first entitlement when nothing is
         // selected; only an empty list falls back to the server's General settings page.
         if ((this.SelectedItem ?? this.EntitlementItems?.FirstOrDefault()) is IEntitlementView entitlementView)
         {
            entitlementView.SettingsCommand.Execute();
         }
         else
         {
            this.serverSettingsViewService.NavigateToPage(this.server, SettingType.General, null);
         }
      }

      public bool IsDoNotShowPromptChecked
      {
         // Checked means Never; any other stored behavior reads as unchecked, and unchecking
         // writes Ask.
         get => this.preference.AppReconnectBehavior == ApplicationReconnectBehavior.Never;
         set => this.preference.AppReconnectBehavior = value ? ApplicationReconnectBehavior.Never : ApplicationReconnectBehavior.Ask;
      }

      public bool IsShowResumptionPrompt
      {
         get => this.isShowResumptionPrompt;
         set => SetProperty(ref this.isShowResumptionPrompt, value);
      }

      public bool SettingVisibility => this.groupPolicies.HideSettingsInToolbar != true;

      public DelegateCommand FileInstallationCommand => this.fileInstallationCommand ??= new DelegateCommand(() => this.fileInstallationService.ShowDialog());

      public DelegateCommand CancelAppResumptionCommand => this.cancelAppResumptionCommand ??= new DelegateCommand(CancelAppResumption);

      /// <summary>
      /// Both resumption commands hide the prompt first and then publish their event with the
      /// current server; this one publishes the cancel event, StartAppResumption the open event.
      /// </summary>
      private void CancelAppResumption()
      {
         this.IsShowResumptionPrompt = false;
         this.eventAggregator.GetEvent<CancelAppResumptionEvent>().Publish(this.server);
      }

      public DelegateCommand StartAppResumptionCommand => this.startAppResumptionCommand ??= new DelegateCommand(StartAppResumption);

      private void StartAppResumption()
      {
         this.IsShowResumptionPrompt = false;
         this.eventAggregator.GetEvent<OpenApplicationsEvent>().Publish(this.server);
      }

      /// <summary>
      /// Re-resolves the selection by Id within DisplayEntitlementItems. Example: Id "A" selected,
      /// favorites view lacks "A", so the first step yields null; it then tries the item whose Id
      /// equals lastUsedDesktop, then the first item, and stays null on an empty list.
      /// </summary>
      public void UpdateSelectedItem(string lastUsedDesktop = null)
      {
         if (this.SelectedItem != null)
         {
            this.SelectedItem = this.DisplayEntitlementItems.FirstOrDefault(item => item.Entitlement.Id == this.selectedItem.Entitlement.Id);
         }
         if (this.SelectedItem == null)
         {
            var lastUsedItem = this.DisplayEntitlementItems.FirstOrDefault(item => item.Entitlement.Id == lastUsedDesktop);
            this.SelectedItem = lastUsedItem ?? this.DisplayEntitlementItems.FirstOrDefault();
         }
      }

      /// <summary>
      /// Raises the plugin-related properties so bindings re-read them from the installation
      /// service.
      /// </summary>
      private void RequeryPluginUpdate()
      {
         this.RaisePropertyChanged(nameof(this.PluginUpdateNewVersionVisible));
         this.RaisePropertyChanged(nameof(this.PluginUpdateVisible));
         this.RaisePropertyChanged(nameof(this.IsCustomizedOverflowIcon));
      }

      /// <summary>
      /// Asks the installation service to update its files before the plugin properties are
      /// re-read.
      /// </summary>
      private void InvalidatePluginUpdate()
      {
         this.fileInstallationService.UpdateFiles();
         this.RequeryPluginUpdate();
      }

      public EntitlementsViewModel(IApplicationService applicationService,
                                   IServerService serverService,
                                   IClientService clientService,
                                   IEventAggregator eventAggregator,
                                   IApplicationCommands applicationCommands,
                                   IPreference preference,
                                   IGroupPolicies groupPolicies,
                                   IAutoUpdateService autoUpdateService,
                                   IFileInstallationService fileInstallationService,
                                   IServerSettingsViewService serverSettingsViewService,
                                   IEntitlementItemService entitlementItemService)
      {
         this.serverService = serverService;
         this.clientService = clientService;
         this.eventAggregator = eventAggregator;
         this.preference = preference;
         this.groupPolicies = groupPolicies;
         this.autoUpdateService = autoUpdateService;
         this.fileInstallationService = fileInstallationService;
         this.serverSettingsViewService = serverSettingsViewService;
         this.entitlementItemService = entitlementItemService;

         this.AppCommands = applicationCommands;
         this.EntitlementItems = new ObservableCollection<IEntitlementView>();
         // Both properties start as the same instance, so in the all view items added to
         // EntitlementItems appear directly.
         this.DisplayEntitlementItems = this.EntitlementItems;

         // Runs on the UI thread. Returns early when the main window may not be shown, shows the
         // client, looks the entitlement up on the event's server, and selects, focuses and
         // scrolls to the displayed item with the same Id; an item absent from the displayed list,
         // as in the favorites view, leaves the selection unchanged.
         this.eventAggregator.GetEvent<EntitlementBrowseEvent>().Subscribe(args =>
         {
            if (applicationService.CanShowMainWindow == false)
            {
               return;
            }

            applicationService.OnClientShow();

            IEntitlement entitlement = args?.Server.LookupEntitlement(args.Entitlement);
            if (entitlement == null)
            {
               return;
            }

            var entitlementItem = this.DisplayEntitlementItems.FirstOrDefault(item => item.Entitlement.Id == entitlement.Id);
            if (entitlementItem != null)
            {
               this.SelectedItem = entitlementItem;
               this.ForceSelectedItemGetFocus();
               this.EntitlementsListView.GetAssociatedObject<ListView>().ScrollIntoView(this.SelectedItem);
            }
         }, ThreadOption.UIThread);

         // The new-version and skip events re-raise the same three properties, since all three
         // depend on ClientHasNewVersion.
         this.eventAggregator.GetEvent<NewVersionAvailableEvent>().Subscribe(version =>
         {
            this.RaisePropertyChanged(nameof(this.ClientHasNewVersion));
            this.RaisePropertyChanged(nameof(this.AutoUpdateVisiable));
            this.RaisePropertyChanged(nameof(this.IsCustomizedOverflowIcon));
         }, ThreadOption.UIThread);

         this.eventAggregator.GetEvent<NewVersionSkipEvent>().Subscribe(() =>
         {
            this.RaisePropertyChanged(nameof(this.ClientHasNewVersion));
            this.RaisePropertyChanged(nameof(this.AutoUpdateVisiable));
            this.RaisePropertyChanged(nameof(this.IsCustomizedOverflowIcon));
         }, ThreadOption.UIThread);

         // The trailing true keeps a strong reference to this subscriber; files are initialised
         // here, whereas FileInstallAllDoneEvent updates them.
         this.eventAggregator.GetEvent<FileInstallInfoAllReadyEvent>().Subscribe(_ =>
         {
            this.fileInstallationService.InitFiles();
            this.RequeryPluginUpdate();
         }, ThreadOption.UIThread, true);

         this.eventAggregator.GetEvent<FileInstallAllDoneEvent>().Subscribe(_ =>
         {
            this.InvalidatePluginUpdate();
         }, ThreadOption.UIThread, true);

         // Clearing the selection makes the next UpdateSelectedItem fall back to the server's last
         // used desktop.
         this.eventAggregator.GetEvent<ServerLoggedOutEvent>().Subscribe(_ =>
         {
            this.SelectedItem = null;
         }, ThreadOption.UIThread);
      }

      /// <summary>
      /// Always true, so Prism reuses this instance for every navigation to the view and fields
      /// such as selectedItem carry over.
      /// </summary>
      public bool IsNavigationTarget(NavigationContext navigationContext) => true;

      /// <summary>
      /// Replaced on each OnNavigatedTo and disposed on OnNavigatedFrom, so icon refreshes only
      /// reach this model while its view is shown.
      /// </summary>
      private SubscriptionToken iconsReadyToken;
      public void OnNavigatedFrom(NavigationContext navigationContext)
      {
         // Release subscription
         this.iconsReadyToken.Dispose();
      }

      public void OnNavigatedTo(NavigationContext navigationContext)
      {
         // Captured before the list is rebuilt and written back to the field after the rebuild, so
         // UpdateSelectedItem can match its Id among the new item views; the field write raises no
         // change, the later assignment does.
         var currSelected = this.SelectedItem;
         this.RequeryPluginUpdate();

         this.EntitlementItems.Clear();
         this.server = navigationContext.Parameters.GetValue<IServer>(nameof(server));
         // Loaded before IsDoNotShowPromptChecked is re-raised below, which reads the preference.
         this.preference.Load();

         // In Ws1 mode, or with no server, no entitlements are loaded and the list stays empty,
         // but the server-related properties are still raised.
         if (this.server != null && !this.server.IsWs1Mode)
         {
            foreach (IEntitlement item in this.server.GetEntitlements())
            {
               // In view dual-mode, session will populate entitlements too, hide session apps
               if (item.IsApplicationSession == false)
               {
                  this.EntitlementItems.Add(this.entitlementItemService.CreateEntitlementView(item, this.server));
               }
            }

            this.RaisePropertyChanged(nameof(this.IsFavoriteView));
            this.RaisePropertyChanged(nameof(this.IsFavoriteModeDisabled));
            this.UpdateDisplayEntitlementItems();
            this.selectedItem = currSelected;
            this.UpdateSelectedItem(this.server.LastUsedDesktop);
            this.ForceSelectedItemGetFocus();

            this.IsShowResumptionPrompt = this.server.ShouldShowResumptionPrompt();
         }

         this.RaisePropertyChanged(nameof(this.ServerUri));
         this.RaisePropertyChanged(nameof(this.IsHideServerInfo));
         this.RaisePropertyChanged(nameof(this.ServerTrustState));
         this.RaisePropertyChanged(nameof(this.SignedInUPN));
         this.RaisePropertyChanged(nameof(this.SignedInUserName));
         this.RaisePropertyChanged(nameof(this.IsDoNotShowPromptChecked));

         this.iconsReadyToken = this.eventAggregator.GetEvent<EntitlementIconsReadyEvent>().Subscribe(s =>
         {
            // Uri comparison limits refreshes to this model's server; every item in
            // EntitlementItems is updated, which also covers the displayed items since they are
            // the same instances.
            if (s.Uri == this.server?.Uri)
            {
               foreach (var entitlementView in this.EntitlementItems)
               {
                  entitlementView.UpdateIcon();
               }
            }
         }, ThreadOption.UIThread);
      }

      /// <summary>
      /// The favorites view builds a new collection, ordered by each Id's index in the server's
      /// favorite list; unlisted favorites get -1 and sort first. Example: list ["B","A"] with
      /// favorites A, B, C gives C, B, A. This copy does not follow later changes to
      /// EntitlementItems; the all view shares the same instance.
      /// </summary>
      private void UpdateDisplayEntitlementItems()
      {
         IList<string> favoriteList = this.server?.GetFavoriteList();
         this.DisplayEntitlementItems = this.IsFavoriteView
                                           ? new ObservableCollection<IEntitlementView>(this.EntitlementItems
                                                                                       .Where(item => item.Entitlement.IsFavorite)
                                                                                       .OrderBy(item => favoriteList.IndexOf(item.Entitlement.Id)))
                                           : this.EntitlementItems;
      }

      private void ForceSelectedItemGetFocus()
      {
         // SetProperty skips equal values, so dropping to false first guarantees a change
         // notification even when the flag is already true.
         this.SelectedItemAutoFocused = false;
         this.SelectedItemAutoFocused = true;
      }
   }

   /// <summary>
   /// Lets GongSolutions' default drop logic run, then invokes the callback, which the view model
   /// uses to save the new favorite order.
   /// </summary>
   internal class FavoriteDropHandler : DefaultDropHandler
   {
      private readonly Action onEndDrop;
      public FavoriteDropHandler(Action onEndDrop) => this.onEndDrop = onEndDrop;
      public override void Drop(IDropInfo dropInfo)
      {
         base.Drop(dropInfo);
         this.onEndDrop?.Invoke();
      }
   }
}
