/*
 * View model for one entitlement (a desktop or an application) shown in the client's list and its
 * context menu. Actions such as launch, log off, reset and restart go to the server, the server
 * service or the event aggregator; logoff, reset and restart only publish an event carrying the
 * entitlement id and server. Most properties are computed on every read from the entitlement, the
 * group policies and the server's stored preferences, so nothing is cached. Because of that, each
 * mutator raises PropertyChanged by hand for every property that depends on what it changed.
 * Commands are created lazily on first access and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    internal class EntitlementItem :  BindableBase, IEntitlementView
    {
        /// <summary>
        /// Every computed property reads this live, but the auto-property raises no change
        /// notification, so replacing the entitlement does not refresh bound views by itself.
        /// </summary>
        public IEntitlement Entitlement { get; set; }

        readonly IServerService serverService;

        // EventAggregator for inter-view communication
        readonly IEventAggregator eventAggregator;

        readonly IServerSettingsViewService serverSettingsViewService;

        readonly IEntitlementItemService entitlementItemService;

        readonly ILogger logger;

        readonly IGroupPolicies groupPolicies;

        readonly IFileService fileService;

        // Remote protocol preference of this desktop. For applications, this value will be null
        private ISessionPreference DesktopPreference
            => Entitlement.IsApplication ? null : server.ServerPreference.GetDesktop(Entitlement?.Id);

        // Remote protocol preference of this application farm. For desktops, this value will be null
        private ISessionPreference FarmPreference
            => string.IsNullOrEmpty(Entitlement.OriginId)
                ? null
                : server.ServerPreference.GetFarm(Entitlement.OriginId);

        private DelegateCommand launchCommand;

        public DelegateCommand LaunchCommand
        {
            get
            {
                // Built on first read and then reused, so bindings always see the same command
                // instance.
                return launchCommand ?? (launchCommand = new DelegateCommand(LaunchProtocolSession));
            }
        }

        /// <summary>
        /// For desktops, a session that is already running is brought forward instead of starting a
        /// second launch. Applications always go through a new launch request.
        /// </summary>
        private void LaunchProtocolSession()
        {
            if (Entitlement.IsApplication == false)
            {
                // if the selected desktop is already launched, switch to its session
                var launchedSession = server.LookupSession(Entitlement.Id);
                if (launchedSession != null)
                {
                    launchedSession.SwitchTo();
                    return;
                }
            }
            // The launch runs in three steps: tell the server service the launch is starting, send
            // the launch request to the server, then announce the request to other views.
            serverService.EntitlementLaunching(server, Entitlement);
            server.RequestEntitlementAction(new EntitlementLaunchRequest(serverService) { Entitlement = Entitlement.Id });
            eventAggregator.GetEvent<EntitlementRequestEvent>().Publish(server);
        }

        private DelegateCommand logoffCommand;

        public DelegateCommand LogoffCommand
        {
            get
            {
                return logoffCommand ?? (logoffCommand = new DelegateCommand(Logoff));
            }
        }

        private DelegateCommand settingsCommand;
        public DelegateCommand SettingsCommand
        {
            get
            {
                return settingsCommand ?? (settingsCommand = new DelegateCommand(ShowSettings));
            }
        }

        private void ShowSettings()
        {
            // Settings open on the application or desktop page, depending on the entitlement kind.
            serverSettingsViewService.NavigateToPage(server, IsApplication ? SettingType.Application : SettingType.Desktop, Id);
        }

        private void Logoff()
        {
            // The logoff itself happens in whichever subscriber handles this event; this item only
            // supplies the entitlement id and its server.
            eventAggregator.GetEvent<LogoffDesktopRequestEvent>().Publish(new LogoffDesktopRequestEventArgs() { EntitlementId = Entitlement.Id, Server = server });
        }

        public void UpdateSelectedProperty()
        {
            // The IsSelected setter raises no notification, so callers that change IsSelected from
            // outside use this to refresh the binding.
            RaisePropertyChanged(nameof(IsSelected));
        }

        private DelegateCommand selectCommand;

        public DelegateCommand SelectCommand
        {
            get
            {
                return selectCommand ?? (selectCommand = new DelegateCommand(Select));
            }
        }

        private void Select()
        {
            // Toggles the selection and notifies, which the plain setter does not do.
            IsSelected = !IsSelected;
            RaisePropertyChanged(nameof(IsSelected));
        }

        public bool ShowEntilementFolderMenuItem
        {
            get
            {
                var isFolderEnabled = server?.IsEntitlementFoldersEnabled ?? false;
                // The policy has three states. Unset (null) leaves the feature on, true turns it
                // off, and false keeps it on. For example, DisableEntitlementFolderFeature = true
                // gives false here, and the menu item is hidden.
                var policyFolderFeatureEnabled = groupPolicies.DisableEntitlementFolderFeature == null ? default(bool?) : !(bool)groupPolicies.DisableEntitlementFolderFeature;
                var isFolderFeatureEnabled = policyFolderFeatureEnabled ?? true;

                // The menu item needs all three: at least one folder this entitlement is not yet
                // in, folders enabled on the server, and the policy allowing the feature. The
                // folder list is rebuilt on every read.
                return EntitlementFolderListToBeAdded.Count > 0 && isFolderEnabled && isFolderFeatureEnabled;
            }
        }

        private DelegateCommand resetCommand;
        public DelegateCommand ResetCommand
        {
            get
            {
                return resetCommand ?? (resetCommand = new DelegateCommand(Reset));
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            // No notification here. Select and UpdateSelectedProperty raise it.
            set { isSelected = value; }
        }

        private void Reset()
        {
            eventAggregator.GetEvent<ResetDesktopRequestEvent>().Publish(new ResetDesktopRequestEventArgs() { EntitlementId = Entitlement.Id, Server = server });
        }

        private DelegateCommand restartCommand;
        public DelegateCommand RestartCommand
        {
            get
            {
                return restartCommand ?? (restartCommand = new DelegateCommand(Restart));
            }
        }

        private void Restart()
        {
            eventAggregator.GetEvent<RestartDesktopRequestEvent>().Publish(new RestartDesktopRequestEventArgs() { EntitlementId = Entitlement.Id, Server = server });
        }

        public bool IsDesktop
            => Entitlement?.IsDesktop ?? false;

        public bool IsCollaboration
            => Entitlement?.IsCollaboration ?? false;

        public bool IsApplication
            => Entitlement?.IsApplication ?? false;

        private DelegateCommand<object> setProtocolCommand;
        public DelegateCommand<object> SetProtocolCommand => setProtocolCommand ?? (setProtocolCommand = new DelegateCommand<object>(SetProtocol));

        private void SetProtocol(object e)
        {
            // After this guard, the value is written into the desktop preference and the dependent
            // properties are refreshed.
            if (Entitlement == null) return;

            // The command parameter must be a boxed RemoteProtocol; any other type makes the cast
            // throw.
            DesktopPreference.Protocol = (RemoteProtocol)e;
            // Protocol and the three check flags are all derived from the preference, so each is
            // refreshed to keep the radio-style menu items in step.
            RaisePropertyChanged(nameof(Protocol));
            RaisePropertyChanged(nameof(IsBlastChecked));
            RaisePropertyChanged(nameof(IsPCoIPChecked));
            RaisePropertyChanged(nameof(IsRDPChecked));
        }

        public string Name => Entitlement?.Name;

        public string DisplayName => Entitlement?.Name?.ReplaceLineBreakingChars();

        public string Id => Entitlement?.Id;

        public string Image
        {
            get
            {
                // Icons are chosen in order: application first, then Windows 365 source, then
                // collaboration, then plain desktop. An entitlement matching several of these gets
                // the first.
                if (Entitlement?.IsApplication == true)
                {
                    // The preferred icon path is used only when that file exists on disk;
                    // otherwise the bundled application icon is used.
                    appPreferredIcon = Entitlement.GetAppPreferredIcon();
                    if (fileService.FileExists(appPreferredIcon))
                    {
                        return appPreferredIcon;
                    }
                    else
                    {
                        return @"/Assets/application.png";
                    }
                }
                else if (Entitlement?.Source == EntitlementSource.W365)
                {
                    return @"/Assets/windows365.png";
                }
                else if (IsCollaboration)
                {
                    return @"/Assets/collab_desktop.png";
                }
                else
                {
                    return @"/Assets/desktop.png";
                }
            }
        }

        public bool IsSupportedEntitlementFolder
        {
            get
            {
                return Entitlement.SupportEntitlementFolders();
            }
        }

        public IRemoteProtocolView ProtocolBlast => entitlementItemService.BlastProtocol;
        public IRemoteProtocolView ProtocolPCoIP => entitlementItemService.PCoIPProtocol;
        public IRemoteProtocolView ProtocolRDP => entitlementItemService.RDPProtocol;

        /// <summary>
        /// A protocol menu item is shown only when the entitlement lists that protocol as
        /// supported.
        /// </summary>
        public bool BlastVisibility => Entitlement.SupportedProtocols.Contains(RemoteProtocol.Blast);
        public bool PcoipVisibility => Entitlement.SupportedProtocols.Contains(RemoteProtocol.PCoIP);
        public bool RDPVisibility => Entitlement.SupportedProtocols.Contains(RemoteProtocol.RDP);
        public bool CanLogoffVisibility => IsApplication == false;

        /// <summary>
        /// A "!= true" test treats an unset policy the same as false, so only an explicit true
        /// hides the item. The entitlement must also allow a reset.
        /// </summary>
        public bool CanResetVisibility => groupPolicies.HideResetDesktopInDesktopContextMenu != true && (Entitlement?.CanReset ?? false);

        public bool CanRestartVisibility => groupPolicies.HideRestartDesktopInDesktopContextMenu != true && (Entitlement?.CanRestart ?? false);

        /// <summary>
        /// Applications and desktops are governed by separate policies for the same menu item.
        /// </summary>
        public bool SettingVisibility
            => Entitlement.IsApplication ? groupPolicies.HideSettingsInAppContextMenu != true : groupPolicies.HideSettingsInDesktopContextMenu != true;

        public bool CreateShortcutToDesktopVisibility
            => Entitlement.IsApplication ? groupPolicies.HideCreateShortcutToDesktopInAppContextMenu != true : groupPolicies.HideCreateShortcutToDesktopInDesktopContextMenu != true;

        public bool AddToStartMenuVisibility
            => Entitlement.IsApplication ? groupPolicies.HideAddToStartMenuInAppContextMenu != true : groupPolicies.HideAddToStartMenuInDesktopContextMenu != true;

        public bool DisplayVisibility => groupPolicies.HideDisplayInDesktopContextMenu != true;
        /// <summary>
        /// The separator is needed only when at least one of the two shortcut items below it is
        /// visible.
        /// </summary>
        public bool SeparatorBeforeCreateShortcutVisibility => CreateShortcutToDesktopVisibility || AddToStartMenuVisibility;
        /// <summary>
        /// Choosing a protocol makes sense only when there are at least two to choose from.
        /// </summary>
        public bool DesktopProtocolSelectable => Entitlement.SupportedProtocols.Count > 1;

        public RemoteProtocol Protocol
        {
            get
            {
                // With exactly one supported protocol, that protocol wins and any stored
                // preference is ignored.
                if (Entitlement.SupportedProtocols.Count == 1)
                {
                    return Entitlement.SupportedProtocols.ElementAt(0);
                }
                // Otherwise, the stored preference or, if none, the entitlement default is used,
                // but only if it is among the supported protocols. For example, supported {Blast,
                // RDP} with default PCoIP and no preference matches nothing, so FirstOrDefault
                // returns default(RemoteProtocol).
                return Entitlement.SupportedProtocols.FirstOrDefault(p => p == (DesktopPreference?.Protocol ?? Entitlement.DefaultProtocol));
            }
        }

        /// <summary>
        /// These flags compare against the resolved Protocol, so exactly one of them is true when
        /// the result is one of the three listed protocols.
        /// </summary>
        public bool IsBlastChecked => Protocol == RemoteProtocol.Blast;
        public bool IsPCoIPChecked => Protocol == RemoteProtocol.PCoIP;
        public bool IsRDPChecked => Protocol == RemoteProtocol.RDP;

        private DelegateCommand createShortcutCommand;
        public DelegateCommand CreateShortcutCommand => createShortcutCommand ?? (createShortcutCommand = new DelegateCommand(() => Entitlement.CreateDesktopShortcut()));

        private DelegateCommand addToStartMenuCommand;
        public DelegateCommand AddToStartMenuCommand => addToStartMenuCommand ?? (addToStartMenuCommand = new DelegateCommand(() => Entitlement.CreateStartMenuShortcut()));

        private string appPreferredIcon;
        private IServer server;
        private DelegateCommand<IDesktopLayoutView> setCustomDesktopLayoutCommand;

        public bool IsMultiLaunchModeOn
        {
            get
            {
                // A per-entitlement setting in the farm preference takes priority. When there is
                // no farm preference (empty OriginId) or it holds no value, the entitlement's own
                // multi-launch flag is used.
                var isChecked = FarmPreference?.GetMultiSessionEnabled(Entitlement.Id);
                return isChecked ?? Entitlement.IsMultiLaunchMode;
            }
            set
            {
                // The value is stored only when a farm preference exists, but the notification is
                // raised either way.
                FarmPreference?.SetMultiSessionEnabled(Entitlement.Id, value);
                RaisePropertyChanged(nameof(IsMultiLaunchModeOn));
            }
        }

        public bool IsMultiLaunchEnforcedOn
            => Entitlement.IsMultiLaunchEnforcedOn;

        // Constructor
        public EntitlementItem(IEntitlement launchItem,
            IServer server,
            IServerService serverService,
            IEventAggregator eventAggregator,
            IStringLocalizer localizer,
            IGroupPolicies groupPolicies,
            ILogger logger,
            IServerSettingsViewService serverSettingsViewService,
            IEntitlementItemService entitlementItemService,
            IFileService fileService)
        {
            // The localizer is accepted but not kept. The other dependencies are stored for the
            // lifetime of the item.
            Entitlement = launchItem;
            this.server = server;
            this.serverService = serverService;
            this.eventAggregator = eventAggregator;
            this.groupPolicies = groupPolicies;
            this.logger = logger;
            this.serverSettingsViewService = serverSettingsViewService;
            this.entitlementItemService = entitlementItemService;
            this.fileService = fileService;
        }

        /// <summary>
        /// A custom window means the Windowed layout with a positive custom width. The
        /// IsApplication test comes first, so applications return false without touching
        /// DesktopPreference, which is null for them.
        /// </summary>
        public bool IsWindowCustomChecked => !IsApplication && (DesktopPreference.DesktopLayout == DesktopLayout.Windowed && DesktopPreference.CustomWidth > 0);
        public bool IsFavorite
        {
            get
            {
                return Entitlement?.IsFavorite ?? false;
            }

            set
            {
                // The favorite flag lives on the entitlement itself, and this item only forwards
                // it and notifies.
                Entitlement.IsFavorite = value;
                RaisePropertyChanged(nameof(IsFavorite));
            }
        }

        public bool IsFavoriteEnabled
            => Entitlement.IsApplication ? groupPolicies.HideMarkAsFavoriteInAppContextMenu != true : groupPolicies.HideMarkAsFavoriteInDesktopContextMenu != true;

        public IList<IDesktopLayoutView> CustomDesktopLayouts => entitlementItemService.CustomDesktopLayouts;

        public string CustomDesktopLayoutHeader
        {
            get
            {
                // The header shows the layout's text only for a windowed layout with a custom
                // width; every other layout gives an empty header.
                var desktopLayoutView = entitlementItemService.GetPreferredDesktopLayout(DesktopPreference);
                return desktopLayoutView.DesktopLayout == DesktopLayout.Windowed && desktopLayoutView.CustomWidth > 0 ?
                    desktopLayoutView.ToString() :
                    "";
            }
        }

        public DelegateCommand<IDesktopLayoutView> SetCustomDesktopLayoutCommand => setCustomDesktopLayoutCommand ?? (setCustomDesktopLayoutCommand = new DelegateCommand<IDesktopLayoutView>(SetCustomDesktopLayout));

        private void SetCustomDesktopLayout(object d)
        {
            // The "as" cast turns a parameter of any other type into null before it is handed to
            // the service.
            entitlementItemService.SetPreferredDesktopLayout(Entitlement, DesktopPreference, d as IDesktopLayoutView);
            // The selected layout, the custom-window check and the header all derive from the same
            // preference, so all three are refreshed.
            RaisePropertyChanged(nameof(SelectedDesktopLayout));
            RaisePropertyChanged(nameof(IsWindowCustomChecked));
            RaisePropertyChanged(nameof(CustomDesktopLayoutHeader));
        }

        // Get the Entitlement Folder list which does not included in the Entitlement object
        public ObservableCollection<EntitlementFolderItem> EntitlementFolderListToBeAdded
        {
            get
            {
                // A new collection is built on every read, so raising PropertyChanged for this
                // property gives bindings a fresh list.
                ObservableCollection<EntitlementFolderItem> added = new ObservableCollection<EntitlementFolderItem>();
                // Server folders whose names start with "/" are excluded. The folders this
                // entitlement already belongs to are then removed; Remove drops only the first
                // matching entry. For example, server {"Work", "/System", "Games"} with the
                // entitlement in {"Work"} yields one item, "Games".
                IList<string> result = server.GetEntitlementFolders().Where(i => !i.StartsWith("/")).ToList();
                foreach (string folder in Entitlement.GetEntitlementFolders())
                {
                    result.Remove(folder);
                }
                foreach (string folderName in result)
                {
                    // Null folder names are skipped rather than turned into items.
                    if (folderName != null)
                    {
                        added.Add(new EntitlementFolderItem(folderName, server));
                    }
                }

                return added;
            }
        }

        private DelegateCommand<EntitlementFolderItem> addToFolderCommand;
        public DelegateCommand<EntitlementFolderItem> AddToFolderCommand
        {
            get
            {
                return addToFolderCommand ?? (addToFolderCommand = new DelegateCommand<EntitlementFolderItem>(AddToFolder));
            }
        }
        private void AddToFolder(EntitlementFolderItem entitlementFolderItem)
        {
            // The folder item performs the add using the entitlement id. The two notifications
            // that follow shrink the menu list and hide the menu item once no folders remain.
            entitlementFolderItem.Add(Entitlement.Id);

            RaisePropertyChanged(nameof(EntitlementFolderListToBeAdded));
            RaisePropertyChanged(nameof(ShowEntilementFolderMenuItem));
        }

        public void UpdateIcon()
        {
            // Only application icons depend on a file on disk; desktop icons are fixed assets, so
            // there is nothing to refresh for them.
            if (IsApplication)
            {
                RaisePropertyChanged(nameof(Image));
            }
        }

        private DelegateCommand<object> setDesktopLayoutCommand;
        public DelegateCommand<object> SetDesktopLayoutCommand => setDesktopLayoutCommand ?? (setDesktopLayoutCommand = new DelegateCommand<object>((layout) =>
        {
            // The parameter is cast to DesktopLayout and routed through the property setter, which
            // stores it and notifies.
            SelectedDesktopLayout = (DesktopLayout)layout;
        }));

        public DesktopLayout? SelectedDesktopLayout
        {
            get
            {
                // The user's stored layout is the starting point, but a layout set by group policy
                // replaces it.
                DesktopLayout? preferred = DesktopPreference.DesktopLayout;
                if (groupPolicies.DesktopLayout.HasValue)
                {
                    preferred = groupPolicies.DesktopLayout;
                    logger.LogDebug($"Set to use desktop layout {groupPolicies.DesktopLayout} from group policy.");
                }

                // Collaboration sessions never report the large window layout, whether it comes
                // from the user or policy; it is shown as the plain window layout instead. For
                // example, a preferred WindowLarge on a collaboration desktop reads back as
                // Windowed.
                if (IsCollaboration && preferred == DesktopLayout.WindowLarge)
                {
                    return DesktopLayout.Windowed;
                }
                else
                {
                    return preferred;
                }
            }

            set
            {
                // A null value is ignored. Otherwise, the first full layout with the matching enum
                // value is stored; if none matches, FirstOrDefault passes null to the service.
                if (value.HasValue)
                {
                    entitlementItemService.SetPreferredDesktopLayout(Entitlement, DesktopPreference, entitlementItemService.FullDesktopLayouts.FirstOrDefault(d => d.DesktopLayout == value.Value));
                    RaisePropertyChanged(nameof(SelectedDesktopLayout));
                    RaisePropertyChanged(nameof(IsWindowCustomChecked));
                }
            }
        }

        /// <summary>
        /// The layout choice is editable only while group policy does not fix a layout, matching
        /// the override in SelectedDesktopLayout.
        /// </summary>
        public bool DesktopLayoutEnabled => groupPolicies.DesktopLayout == null;

        public override string ToString()
        {
            // Returns the entitlement name, which is null when there is no entitlement.
            return Name;
        }
    }
}
