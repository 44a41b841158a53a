/*
 * Binds the application-session settings page to stored preferences, group policies, the current
 * server and its open application sessions. When a setting is changed, its setter writes the
 * server preference and, where needed, pushes the value to each live application session or to the
 * server. Policy values take precedence in getters, and the matching Is…Enabled or visibility
 * flags let the view lock those controls. OnNavigatedTo loads the protocol list, the selected
 * protocol and the monitor selection before raising change notifications. Monitor handling flows
 * from the monitor service into SelectedScreens, and edits are validated before being saved back
 * to the preference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class ApplicationSettingViewModel : ServerSettingViewModelBase
    {
        private readonly IGroupPolicies groupPolicies;
        private readonly IPreference preference;
        private readonly IMonitorService monitorService;
        private readonly IEntitlementItemService entitlementItemService;
        private readonly ILogger<ApplicationSettingViewModel> logger;

        private DelegateCommand<Flyout>? resetCommand;

        public DelegateCommand<Flyout> ResetCommand =>
            resetCommand ?? (resetCommand = new DelegateCommand<Flyout>(Reset));

        private DelegateCommand<Flyout>? cancelResetCommand;

        public DelegateCommand<Flyout> CancelResetCommand =>
            cancelResetCommand ?? (cancelResetCommand = new DelegateCommand<Flyout>(CancelReset));

        private DelegateCommand? applyDisplaySettingCommand;

        private ObservableCollection<IMonitor>? selectedScreens;
        private string? monitorSelectionErrorMessage;

        private IRemoteProtocolView? selectedProtocol;
        private IList<IRemoteProtocolView>? supportedProtocols;

        /// <summary>
        /// Setting the list also refreshes AppProtocolSelectable, which depends on its count.
        /// </summary>
        public IList<IRemoteProtocolView>? SupportedProtocols
        {
            get => supportedProtocols;
            private set
            {
                SetProperty(ref supportedProtocols, value);
                RaisePropertyChanged(nameof(AppProtocolSelectable));
            }
        }

        /// <summary>
        /// Assigning null only updates the field; both stored protocol preferences are left as they
        /// were.
        /// </summary>
        [NavigatedToSupported]
        public IRemoteProtocolView? SelectedProtocol
        {
            get => selectedProtocol;
            set
            {
                SetProperty(ref selectedProtocol, value);
                if (selectedProtocol != null)
                {
                    ServerPreference.AppPreferredProtocol = selectedProtocol.Protocol;
                    Server.GlobalPreferredProtocol = selectedProtocol.Protocol;
                }
            }
        }

        /// <summary>
        /// The setter acts only on a real change and then applies the flag to every application
        /// session of the server, not to desktop sessions.
        /// </summary>
        [NavigatedToSupported]
        public bool LocalIMEEnabled
        {
            get
            {
                return ServerPreference.IsLocalIMEEnabled;
            }
            set
            {
                if (value != ServerPreference.IsLocalIMEEnabled)
                {
                    ServerPreference.IsLocalIMEEnabled = value;
                    foreach (var session in Server?.Sessions.Where(s => s.IsApplication)!)
                    {
                        session.SetLocalIMEEnable(value);
                    }
                }
            }
        }

        /// <summary>
        /// A group policy value overrides the preference in the getter; for example, policy true
        /// with preference false reads as true. The setter compares against the stored preference
        /// rather than the effective value and copies the new value to every application session.
        /// </summary>
        [NavigatedToSupported]
        public bool AllowDisplayScaling
        {
            get
            {
                return groupPolicies.AllowDisplayScaling ?? ServerPreference.IsAppScalingEnabled;
            }
            set
            {
                if (ServerPreference.IsAppScalingEnabled != value)
                {
                    ServerPreference.IsAppScalingEnabled = value;
                    foreach (var session in Server?.Sessions.Where(s => s.IsApplication)!)
                    {
                        session.AllowDisplayScaling = value;
                    }
                }
            }
        }

        /// <summary>
        /// False whenever the policy defines a value, so the view can disable a control whose
        /// getter ignores the preference.
        /// </summary>
        public bool IsAllowDisplayScalingEnabled => !groupPolicies.AllowDisplayScaling.HasValue;

        /// <summary>
        /// True only when more than one protocol is offered; with a single entry there is nothing
        /// to choose.
        /// </summary>
        public bool AppProtocolSelectable => SupportedProtocols!.Count > 1;

        [NavigatedToSupported]
        public RemoteProtocol AppProtocol
        {
            // The protocol is resolved from the server's parametric preference first, then the
            // server preference, then the server's global preference.
            get
            {
                var preferredProtocol = Server.ParametricPreference?.AppProtocol ??
                                        ServerPreference.AppPreferredProtocol ??
                                        Server.GlobalPreferredProtocol;
                // Unknown is not returned from the parametric preference; the lookup falls back to
                // the stored preferences without it. If those are also unset, the enum default is
                // returned.
                if (preferredProtocol == RemoteProtocol.Unknown)
                {
                    preferredProtocol = ServerPreference.AppPreferredProtocol ?? Server.GlobalPreferredProtocol;
                }
                return preferredProtocol.GetValueOrDefault();
            }
            set
            {
                // Both the per-server preference and the server's global value are written,
                // matching the SelectedProtocol setter.
                ServerPreference.AppPreferredProtocol = value;
                Server.GlobalPreferredProtocol = value;
            }
        }

        [NavigatedToSupported]
        public bool IsFileAssociationEnabled
        {
            get => ServerPreference.IsFileRedirEnabled;
            // Turning the option on registers application file associations with the server;
            // turning it off unregisters them.
            set
            {
                ServerPreference.IsFileRedirEnabled = value;
                if (value)
                {
                    Server.RegisterAppAssociationsAsync();
                }
                else
                {
                    Server.UnregisterAppAssociationsAsync();
                }
            }
        }

        /// <summary>
        /// Hidden when either sharing or file redirection is disabled by policy; an unset policy
        /// counts as not disabled.
        /// </summary>
        public bool IsFileAssociationVisible =>
            groupPolicies.DisableSharing != true && groupPolicies.DisableFileRedirection != true;

        /// <summary>
        /// Hides the confirmation flyout, if there is one, and then resets every application
        /// session of the server.
        /// </summary>
        private void Reset(Flyout flyout)
        {
            flyout?.Hide();

            Server.ResetAllApplicationSessions();
        }

        private void CancelReset(Flyout flyout)
        {
            flyout?.Hide();
        }

        /// <summary>
        /// AppReconnectBehavior reads this flag and ignores writes while it is true.
        /// </summary>
        public bool IsAppReconnectBehaviorLocked => (bool)groupPolicies?.IsAppReconnectBehaviorLocked()!;

        public ApplicationReconnectBehavior AppReconnectBehavior
        {
            // The effective value is computed from the preference together with group policies and
            // the server's parametric preference, so it can differ from the stored preference.
            get => preference.CalculateAppReconnectBehavior(groupPolicies, Server.ParametricPreference);
            set
            {
                if (!IsAppReconnectBehaviorLocked)
                {
                    preference.AppReconnectBehavior = value;
                }
            }
        }

        /// <summary>
        /// More than one monitor is needed before a selective monitor choice is offered.
        /// </summary>
        public bool IsSelectiveMonitorVisible => monitorService.AllMonitors.Length > 1;

        /// <summary>
        /// Each change re-evaluates ApplyDisplaySettingCommand, whose CanExecute requires this
        /// message to be null or empty.
        /// </summary>
        public string? MonitorSelectionErrorMessage
        {
            get => monitorSelectionErrorMessage;
            set
            {
                SetProperty(ref monitorSelectionErrorMessage, value);
                ApplyDisplaySettingCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<IMonitor>? SelectedScreens
        {
            get => selectedScreens;
            // The handler is detached from the old collection before the swap and attached to the
            // new one, so only the current collection drives preference updates.
            set
            {
                if (selectedScreens != null)
                {
                    selectedScreens.CollectionChanged -= OnSelectedScreenChanged;
                }
                SetProperty(ref selectedScreens, value);
                if (selectedScreens != null)
                {
                    selectedScreens.CollectionChanged += OnSelectedScreenChanged;
                }
            }
        }

        public IList<IMonitor> Screens => monitorService.AllMonitors;

        /// <summary>
        /// Created lazily on first access; executing it tells the entitlement item service that the
        /// application display selection changed.
        /// </summary>
        public DelegateCommand ApplyDisplaySettingCommand => applyDisplaySettingCommand ??=
            new DelegateCommand(
                () =>
                {
                    entitlementItemService.NotifyApplicationDisplayChanged();
                },
                () => string.IsNullOrEmpty(MonitorSelectionErrorMessage));

        public ApplicationSettingViewModel(IPreference preference,
            IGroupPolicies groupPolicies,
            IMonitorService monitorService,
            IEntitlementItemService entitlementItemService,
            ILogger<ApplicationSettingViewModel> logger)
        {
            this.preference = preference;
            this.groupPolicies = groupPolicies;
            this.monitorService = monitorService;
            this.entitlementItemService = entitlementItemService;
            this.logger = logger;
            // DisplayChanged is subscribed only while the view model is active and removed when it
            // deactivates, so system display changes refresh the screens only for the visible
            // page.
            this.IsActiveChanged += (_, _) =>
            {
                if (this.IsActive)
                {
                    this.monitorService.DisplayChanged += OnSystemDisplaySettingsChanged;
                }
                else
                {
                    this.monitorService.DisplayChanged -= OnSystemDisplaySettingsChanged;
                }
            };
        }

        /// <summary>
        /// Rebuilds the selection from the stored monitor indices: each index is looked up through
        /// the monitor service, and lookups returning null are dropped. For example, stored indices
        /// 0 and 2 with no monitor at 2 give a selection holding only monitor 0.
        /// </summary>
        private void UpdateScreens()
        {
            ObservableCollection<IMonitor> monitors = new ObservableCollection<IMonitor>();
            foreach (var item in from index in preference.AppSelectedMonitors.OrEmpty()
                                 select (index, monitor: monitorService.At(index)) into a
                                 select a.monitor)
            {
                if (item != null)
                {
                    monitors.Add(item);
                }
            }
            logger.For().Info("Selected monitors for application: {monitors}", string.Join(", ", monitors.OrEmpty().Select(m => m.Index)));
            // The selection is cleared before the monitor list notifications and the new
            // collection is assigned last, so listeners see an empty selection while Screens is
            // refreshed.
            SelectedScreens = null;
            RaisePropertyChanged(nameof(IsSelectiveMonitorVisible));
            RaisePropertyChanged(nameof(Screens));
            SelectedScreens = monitors;
        }

        private void OnSelectedScreenChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The preference is saved only when the monitor service accepts the selected indices;
            // an invalid selection leaves the stored list unchanged.
            if (monitorService.IsValidateMonitors(selectedScreens?.Select(s => s.Index).ToList(), out var msg))
            {
                preference.AppSelectedMonitors = selectedScreens?.Select(m => m.Index).ToList();
            }
            // Set in both cases: the validation message disables the apply command, and a valid
            // result clears it.
            MonitorSelectionErrorMessage = msg;           
        }

        private void OnSystemDisplaySettingsChanged(object? sender, EventArgs e)
        {
            logger.For().Info("System display setting has changed.");
            UpdateScreens();
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Only protocols supported by the server's application entitlements are offered.
            var protocols = Server.GetEntitlements().Where(item => item.IsApplication).GetSupportedProtocols();
            SupportedProtocols = entitlementItemService.CreateRemoteProtocolViews(protocols).ToList();
            var preferredProtocol = ServerPreference.AppPreferredProtocol ?? Server.GlobalPreferredProtocol;
            // Written to the field rather than through SelectedProtocol, so loading the page does
            // not write back either preference. If nothing matches, the first protocol is used; an
            // empty list leaves it null.
            selectedProtocol = SupportedProtocols.FirstOrDefault(p => p.Protocol == preferredProtocol) ?? SupportedProtocols.FirstOrDefault();
            UpdateScreens();

            // Raised last, so bindings read values that are already populated.
            RaisePropertiesChangedOnNavigatedTo();
        }
    }
}
