/*
 * Backs the settings page for one desktop entitlement, built on Prism navigation. OnNavigatedTo
 * loads the entitlement's session preference from the server, builds the protocol list, and picks
 * the protocol, resolution, DPI scaling and selected monitors. Most setters write the user's
 * choice straight into that preference. Several also push it to a live session looked up by
 * entitlement id, or publish an event through the event aggregator. Group policies can override or
 * lock individual settings. The visibility flags read SelectedProtocol and DesktopPreference, so
 * navigation has to complete before they are evaluated.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class DesktopSettingViewModel : ServerSettingViewModelBase
    {
        private readonly IMonitorService monitorService;
        private readonly IGroupPolicies groupPolicies;
        private readonly IEventAggregator eventAggregator;
        private readonly IEntitlementItemService entitlementService;
        private readonly ILogger<DesktopSettingViewModel> logger;

        /// <summary>
        /// Null when AssociatedData is not an IEntitlement; IsNavigationTarget treats that state as
        /// matching any navigation.
        /// </summary>
        public IEntitlement Entitlement => AssociatedData as IEntitlement;

        private IResolutionView resolution;
        private IDpiScalingView scaling;
        private IRemoteProtocolView selectedProtocol;
        private IList<IRemoteProtocolView> supportedProtocols;
        private ObservableCollection<IMonitor> selectedScreens;
        private DelegateCommand applyDisplaySettingCommand;
        private string monitorSelectionErrorMessage;

        /// <summary>
        /// Replaced on each navigation with Server.ServerPreference.GetDesktop for the entitlement
        /// id; every setting below reads and writes this object.
        /// </summary>
        private ISessionPreference DesktopPreference { get; set; }

        public bool ProtocolSelectable => SupportedProtocols.Count > 1;

        public IRemoteProtocolView SelectedProtocol 
        {
            get => selectedProtocol;
            set
            {
                // A null assignment is stored but leaves the preference untouched and raises none
                // of the dependent flags.
                SetProperty(ref selectedProtocol, value);
                if (selectedProtocol != null)
                {
                    DesktopPreference.Protocol = selectedProtocol.Protocol;
                    
                    // Each of these flags tests for RDP, so all of them can change when the
                    // protocol changes.
                    RaisePropertyChanged(nameof(IsCustomRemoteSettingsVisible));
                    RaisePropertyChanged(nameof(IsCustomizeRemoteResolutionComboboxVisible));
                    RaisePropertyChanged(nameof(IsAllowDisplayScalingVisiable));
                    RaisePropertyChanged(nameof(IsSyncToggleKeyVisible));
                    RaisePropertyChanged(nameof(IsLocalIMEVisible));
                    RaisePropertyChanged(nameof(IsEnableRelativeMouseVisible));
                    RaisePropertyChanged(nameof(SyncToggleKeysWarningVisible));
                    RaisePropertyChanged(nameof(IsSelectiveMonitorVisible));
                }
            }
        }

        public IList<IRemoteProtocolView> SupportedProtocols 
        {
            get => supportedProtocols;
            private set => SetProperty(ref supportedProtocols, value);
        }

        public IList<IDesktopLayoutView> DesktopLayouts => entitlementService.FullDesktopLayouts;

        [NavigatedToSupportedAttribute]
        public IDesktopLayoutView SelectedDesktopLayout 
        { 
            // There is no backing field; the value is recomputed from the current preference,
            // which is why OnNavigatedTo raises it again after swapping DesktopPreference.
            get => entitlementService.GetPreferredDesktopLayout(DesktopPreference);
            set
            {
                entitlementService.SetPreferredDesktopLayout(Entitlement, DesktopPreference, value);
                // Only these four flags depend on the layout, so only they are refreshed.
                RaisePropertyChanged(nameof(IsCustomRemoteSettingsVisible));
                RaisePropertyChanged(nameof(IsSelectiveMonitorVisible));
                RaisePropertyChanged(nameof(IsCustomizeRemoteResolutionComboboxVisible));
                RaisePropertyChanged(nameof(IsAllowDisplayScalingVisiable));

            }
        }

        /// <summary>
        /// The layout choice can be edited only when no group policy fixes the layout.
        /// </summary>
        public bool DesktopLayoutEnabled => !groupPolicies.DesktopLayout.HasValue;

        [NavigatedToSupportedAttribute]
        public bool IsCustomRemoteSettingsVisible => SelectedDesktopLayout != entitlementService.FullDesktopLayouts.First() && SelectedProtocol.Protocol != RemoteProtocol.RDP;
        [NavigatedToSupportedAttribute]
        public bool IsSelectiveMonitorVisible => SelectedProtocol.Protocol != RemoteProtocol.RDP && DesktopPreference.DesktopLayout <= DesktopLayout.MultiMonitor && monitorService.AllMonitors.Length > 1;

        [NavigatedToSupportedAttribute]
        public string MonitorSelectionErrorMessage 
        {
            get => monitorSelectionErrorMessage;
            private set
            {
                SetProperty(ref monitorSelectionErrorMessage, value);
                // The apply command's CanExecute reads this message, so it is re-queried after
                // every change.
                ApplyDisplaySettingCommand.RaiseCanExecuteChanged();
            }
        }

        public IList<IResolutionView> Resolutions => entitlementService.Resolutions;

        public IResolutionView Resolution
        {
            get => resolution;
            set
            {
                SetProperty(ref resolution, value);
                // A null resolution is stored as 0 x 0, and a width of 0 is one of the cases that
                // shows the display scaling toggle.
                int width = value?.Width ?? 0;
                int height = value?.Height ?? 0;
                DesktopPreference.ResolutionWidth = width;
                DesktopPreference.ResolutionHeight = height;
                // The comparison with true handles a nullable policy: only an explicit true
                // mirrors the size onto the entitlement, which is also where OnNavigatedTo reads
                // it back.
                if (groupPolicies.AllowResolutionDpiSync == true)
                {
                    Entitlement.PreferredRemoteResolution = new DesktopSize(width, height);
                }
                // Published on every assignment, null included, with the same width and height
                // that went into the preference.
                eventAggregator.GetEvent<RemoteResolutionChangedEvent>().Publish(new RemoteResolutionChangedEventArgs(){
                    Entitlement = Entitlement,
                    Width = width,
                    Height = height
                });
                RaisePropertyChanged(nameof(IsAllowDisplayScalingVisiable));
            }
        }

        [NavigatedToSupportedAttribute]
        public bool IsCustomizeRemoteResolutionComboboxVisible => IsCustomRemoteSettingsVisible && !groupPolicies.LockedScreenSize.HasValue;

        public IList<IDpiScalingView> Scalings => entitlementService.Scalings;

        public IDpiScalingView Scaling
        {
            get => scaling;
            set
            {
                // Scaling is a percentage: 150 gives one and a half times
                // RemoteDisplay.DEFAULT_SYSTEM_DPI. Multiplying before dividing keeps integer
                // division from discarding the fraction, and null yields 0.
                int dpi = (value?.Scaling ?? 0) * RemoteDisplay.DEFAULT_SYSTEM_DPI / 100;
                DesktopPreference.RemoteSystemDPI = dpi;

                if (groupPolicies.AllowResolutionDpiSync == true)
                {
                    Entitlement.PreferredRemoteSystemDPI = dpi;
                }
                eventAggregator.GetEvent<RemoteDpiScalingChangedEvent>().Publish(new RemoteDpiScalingChangedEventArgs(){
                    Entitlement = Entitlement,
                    DPI = dpi
                });

                // Unlike Resolution, the field is updated last, so event subscribers run before
                // PropertyChanged is raised for Scaling.
                SetProperty(ref scaling, value);
            }
        }

        [NavigatedToSupportedAttribute]
        public bool AutoConectToThisDesktop 
        {
            get => Entitlement.IsAutoConnect;
            set => Entitlement.IsAutoConnect = value;
        }

        [NavigatedToSupportedAttribute]
        public bool CanAutoConectToThisDesktop => !Server.IsWs1Mode && Entitlement.CanAutoConnect;

        [NavigatedToSupportedAttribute]
        public bool AllowDisplayScaling
        {
            // A policy value wins in the getter; the setter still writes the preference, but the
            // view keeps reading the policy value until the policy is removed.
            get => groupPolicies.AllowDisplayScaling ?? DesktopPreference.AllowDisplayScaling;
            set
            {
                // The write, and any push to the session, happens only on an actual change.
                if (DesktopPreference.AllowDisplayScaling != value)
                {
                    DesktopPreference.AllowDisplayScaling = value;
                    // If a session is open for this entitlement it is updated immediately;
                    // otherwise only the stored preference changes.
                    ISession session = Server?.LookupSession(Entitlement.Id);
                    if (session != null)
                    {
                        session.AllowDisplayScaling = value;
                    }
                }
            }
        }

        [NavigatedToSupportedAttribute]
        public bool LocalIMEEnabled
        {
            get => DesktopPreference.IsLocalIMEEnabled;
            set
            {
                // Compared against the preference first so the session is not called for a value
                // it already has.
                if (value != DesktopPreference.IsLocalIMEEnabled)
                {
                    DesktopPreference.IsLocalIMEEnabled = value;
                    ISession session = Server?.LookupSession(Entitlement.Id);
                    if (session != null)
                    {
                        session.SetLocalIMEEnable(value);
                    }
                }
            }
        }

        [NavigatedToSupportedAttribute]
        public bool IsLocalIMEVisible => SelectedProtocol.Protocol != RemoteProtocol.RDP;

        public bool IsAllowDisplayScalingEnabled => !groupPolicies.AllowDisplayScaling.HasValue;

        [NavigatedToSupportedAttribute]
        public bool IsAllowDisplayScalingVisiable => SelectedProtocol.Protocol != RemoteProtocol.RDP
                                                     && (SelectedDesktopLayout.DesktopLayout == DesktopLayout.Fullscreen
                                                         || (Resolution?.Width ?? 0) == 0);

        [NavigatedToSupportedAttribute]
        public bool AutoSyncToggleKeys
        {
            // Sync counts as on only when the stored mode equals the combined value of all three
            // keys; a partial mix such as NumLock alone reads as off.
            get => groupPolicies.AutoSyncToggleKeys ?? (DesktopPreference.AutoSyncToggleKeysMode == (int)ToggleKey.NumLock +
                                                                                                    (int)ToggleKey.ScrollLock +
                                                                                                    (int)ToggleKey.CapsLock);
            set
            {
                // When a policy fixes this setting, the assignment is ignored and no change
                // notification is raised.
                if (IsAutoSyncToggleKeysEnabled)
                {
                    var newValue = value ? ToggleKey.NumLock | 
                                           ToggleKey.ScrollLock | 
                                           ToggleKey.CapsLock : ToggleKey.None;
                    DesktopPreference.AutoSyncToggleKeysMode = (int)newValue;
                    ISession session = Server?.LookupSession(Entitlement.Id);
                    if (session != null)
                    {
                        session.SetAutoSyncToggleKeysMode(newValue);
                    }
                    // The getter is derived from the preference, so the property's own change has
                    // to be raised explicitly.
                    RaisePropertyChanged(nameof(AutoSyncToggleKeys));
                    RaisePropertyChanged(nameof(SyncToggleKeysWarningVisible));
                }
            }
        }

        [NavigatedToSupportedAttribute]
        public bool SyncToggleKeysWarningVisible
        {
            get
            {
                if (SelectedProtocol.Protocol == RemoteProtocol.RDP)
                {
                    return false;
                }
                if (AutoSyncToggleKeys)
                {
                    // Without a session the lookup yields null, the comparison with false fails,
                    // and no warning is shown.
                    return Server?.LookupSession(Entitlement.Id)?.IsSyncToggleKeysSupported == false;
                }
                return false;
            }
        }

        [NavigatedToSupportedAttribute]
        public bool IsSyncToggleKeyVisible => SelectedProtocol.Protocol != RemoteProtocol.RDP;

        public bool IsAutoSyncToggleKeysEnabled => groupPolicies.AutoSyncToggleKeys == null;

        [NavigatedToSupportedAttribute]
        public bool IsEnableRelativeMouseVisible
        {
            get
            {
                if (SelectedProtocol.Protocol == RemoteProtocol.RDP)
                {
                    return false;
                }
                // Hidden unless an open session reports relative mouse support, so it stays hidden
                // while the desktop is not connected.
                return Server?.LookupSession(Entitlement.Id)?.IsRelativeMouseSupported == true;
            }
        }

        [NavigatedToSupportedAttribute]
        public bool RelativeMouseEnabled
        {
            get 
            {
                // A policy value takes priority; otherwise the state comes from the live session
                // rather than the preference, and reads as false with no session.
                if (groupPolicies.EnableRelativeMouse.HasValue)
                {
                    return groupPolicies.EnableRelativeMouse.Value;
                }
                return Server?.LookupSession(Entitlement.Id)?.RelativeMouseEnabled == true;
            }
            set
            {
                // With no live session nothing is stored, so the notification that follows makes
                // the view read back false.
                if(!IsEnableRelativeMouseLocked)
                {
                    var session = Server?.LookupSession(Entitlement.Id);
                    if (session!= null)
                    {
                        session.RelativeMouseEnabled = value;
                    }
                    RaisePropertyChanged(nameof(RelativeMouseEnabled));
                }
            }
        }

        public bool IsEnableRelativeMouseLocked => groupPolicies.EnableRelativeMouse.HasValue;

        public IList<IMonitor> Screens => monitorService.AllMonitors;

        public ObservableCollection<IMonitor> SelectedScreens
        {
            get => selectedScreens;
            set
            {
                // Detach, so that we don't get any follow-up notifications triggered by side-effects
                if (selectedScreens != null) {
                    // The handler is detached before Clear, so emptying the old collection cannot
                    // write an empty monitor list into the preference.
                    selectedScreens.CollectionChanged -= OnSelectedScreenChanged;
                    selectedScreens.Clear();
                }

                SetProperty(ref selectedScreens, value);

                // Reattach, if newly assigned useful
                if (selectedScreens != null) {
                    // Only the newly assigned collection is watched, and only changes made after
                    // this point reach OnSelectedScreenChanged.
                    selectedScreens.CollectionChanged += OnSelectedScreenChanged;
                }
            }
        }

        [NavigatedToSupportedAttribute]
        public DelegateCommand ApplyDisplaySettingCommand => applyDisplaySettingCommand ?? (applyDisplaySettingCommand = new DelegateCommand(
            ()=>{
                entitlementService.NotifyDesktopLayoutChanged(Entitlement, DesktopPreference);
            }, () =>
            {
                return string.IsNullOrEmpty(MonitorSelectionErrorMessage);
            }));

        public DesktopSettingViewModel(
            IEventAggregator eventAggregator,
            IMonitorService monitorService,
            IGroupPolicies groupPolicies,
            IEntitlementItemService entitlementService,
            ILogger<DesktopSettingViewModel> logger)
        {
            this.eventAggregator = eventAggregator;
            this.monitorService = monitorService;
            this.groupPolicies = groupPolicies;
            this.entitlementService = entitlementService;
            this.logger = logger;

            // DisplayChanged is handled only while the page is active, so an inactive page does
            // not rebuild its monitor selection.
            IsActiveChanged += (_, _) =>
            {
                if (IsActive)
                {
                    monitorService.DisplayChanged += OnSystemDisplaySettingsChanged;
                }
                else
                {
                    monitorService.DisplayChanged -= OnSystemDisplaySettingsChanged;
                }
            };

        }

        private void UpdateScreens()
        {
            var selectedMonitors = new ObservableCollection<IMonitor>();
            // Stored monitor indexes are resolved through monitorService.At; a null list counts as
            // empty, and indexes that yield no monitor are skipped, so stale entries drop out.
            foreach(var monitor in DesktopPreference.SelectedMonitors.OrEmpty()
                .Select(index => new {index, monitor = monitorService.At(index) })
                .Select(a => a.monitor))
            {
                if (monitor != null)
                {
                    selectedMonitors.Add(monitor);
                }
            }

            this.logger.For().Info("Selected monitors for desktop {id}: {monitors}",
                DesktopPreference?.Id, string.Join(", ", selectedMonitors.OrEmpty().Select(m => m.Index)));

            // The order matters. Setting null detaches and clears the old collection, then the
            // flags refresh, then the new collection is attached already filled, so building it
            // never triggers validation or rewrites the preference.
            SelectedScreens = null;
            RaisePropertyChanged(nameof(IsSelectiveMonitorVisible));
            RaisePropertyChanged(nameof(Screens));
            SelectedScreens = selectedMonitors;
        }

        private void OnSelectedScreenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every edit to the selection is validated as a list of indexes. The preference is
            // updated only for a valid selection, while the message is always replaced, so an
            // invalid pick keeps the last valid list and disables the apply command.
            if (monitorService.IsValidateMonitors(selectedScreens?.Select(s => s.Index).ToList(), out string message))
            {
                DesktopPreference.SelectedMonitors = selectedScreens?.Select(m => m.Index).ToList();
            }
            MonitorSelectionErrorMessage = message;
        }

        private void OnSystemDisplaySettingsChanged(object sender, EventArgs e)
        {
            logger.For().Info("System display setting has changed.");
            // A display change can add or remove monitors, so the selection is rebuilt against the
            // current monitor list.
            UpdateScreens();
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // Loaded first because every step below reads the preference.
            DesktopPreference = Server.ServerPreference.GetDesktop(Entitlement.Id);
            RaisePropertyChanged(nameof(SelectedDesktopLayout));

            SupportedProtocols = entitlementService.CreateRemoteProtocolViews(Entitlement.SupportedProtocols).ToList();

            // Assigned to the field, bypassing the setter, so loading does not write back into the
            // preference. With several protocols the stored choice wins, then the entitlement
            // default, then the first entry; a single protocol is used directly.
            selectedProtocol = (SupportedProtocols.Count != 1) ?
                (SupportedProtocols.FirstOrDefault(p => p.Protocol == DesktopPreference.Protocol) ??
                SupportedProtocols.FirstOrDefault(p=> p.Protocol == Entitlement.DefaultProtocol) ??
                SupportedProtocols.ElementAt(0)) : SupportedProtocols[0];
            RaisePropertyChanged(nameof(SelectedProtocol));

            // With resolution and DPI sync allowed, the values come from the entitlement;
            // otherwise they come from this desktop's preference, falling back to the first list
            // entry when nothing matches.
            if (groupPolicies.AllowResolutionDpiSync == true)
            {
                // Fields are set directly here too, so loading publishes no resolution or DPI
                // events and changes neither the preference nor the entitlement.
                resolution = Resolutions.FirstOrDefault(r => r.Width == Entitlement.PreferredRemoteResolution.Width &&
                                                             r.Height == Entitlement.PreferredRemoteResolution.Height) ?? Resolutions.First();
                // Matching uses the same percentage-to-DPI formula as the Scaling setter, so a
                // stored DPI maps back to its list entry.
                scaling = Scalings.FirstOrDefault(s => s.Scaling * RemoteDisplay.DEFAULT_SYSTEM_DPI / 100 == Entitlement.PreferredRemoteSystemDPI) ?? Scalings.First();
            }
            else
            {
                resolution = Resolutions.FirstOrDefault(r => r.Width == DesktopPreference.ResolutionWidth &&
                                                             r.Height == DesktopPreference.ResolutionHeight) ?? Resolutions.First();
                scaling = Scalings.FirstOrDefault(s => s.Scaling * RemoteDisplay.DEFAULT_SYSTEM_DPI / 100 == DesktopPreference.RemoteSystemDPI) ?? Scalings.First();
            }
            RaisePropertyChanged(nameof(Resolution));
            RaisePropertyChanged(nameof(Scaling));

            // Monitors are rebuilt before the final refresh, so it sees the loaded protocol,
            // layout and selection.
            UpdateScreens();
            RaisePropertiesChangedOnNavigatedTo();
        }

        public override bool IsNavigationTarget(NavigationContext navigationContext)
        {
            if(Entitlement != null)
            {
                // Prism can reuse this instance only for the same Server object and the same
                // entitlement id; before an entitlement is attached, any navigation is accepted.
                return Server == navigationContext.Parameters[nameof(Server)] 
                && Entitlement.Id == (navigationContext.Parameters["Data"] as IEntitlement)?.Id;
            }

            return true;
        }
    }
}
