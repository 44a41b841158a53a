/*
 * Presents one session's USB devices and its two auto-connect switches, on startup and on insert.
 * Each switch writes to both the session and the session preference. On a real change, unless
 * policy disables the per-device list, it also pushes the value to every device view and
 * re-applies the preference's per-device list to the session. The device list is rebuilt on
 * activation or through LoadingDevicesCommand, and closing a device's dialog can turn the session
 * switches off. Group policy decides visibility and whether each switch can be edited.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Localization;
using Prism.Commands;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Views.Settings;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class SessionUsbViewModel : SessionViewModel, ISessionView, IServiceClient
    {
        /// <summary>
        /// Used to resolve the current window that parents the per-device dialog.
        /// </summary>
        public IServiceContainer Container { get; private init; }

        // Usb stuff tab.
        public virtual bool UsbDevicesVisible =>
            groupPolicies.UsbRedirInstalled == true &&
            groupPolicies.HideConnectUsbDeviceInDesktopToolbarMenu != true &&
            // No desktop between application session and CAG session. more details see: MainWindowViewModel.ConnectUsbDevice().
            !(session.IsApplication || session.IsCollaboration);

        public ObservableCollection<IUsbDeviceView> UsbDevices => usbDevices;

        public virtual bool AutoConnectUsbOnStartup
        {
            get => session?.AutoConnectUsbOnStartup ?? false;
            set
            {
                // The old value is captured first so that device views change only on a real
                // change. Setting the same value still writes the session and preference and
                // raises the change.
                var old = AutoConnectUsbOnStartup;
                session.AutoConnectUsbOnStartup = value;

                // Broadcast notification to others so that they can update themselves.
                Preference.AutoConnectUsbOnStartup = value;

                RaisePropertyChanged();

                // With the per-device auto-connect list disabled by policy, only the session-level
                // flag and preference change; device views stay untouched.
                if (old != value && !groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList))
                {
                    // Example: switching from true to false sets each device view's flag to false,
                    // then hands the preference's per-device list to the session.
                    foreach (var usbDeviceView in UsbDevices)
                    {
                        usbDeviceView.AutoConnectUsbOnStartup = value;
                    }

                    // Update @all and VID_PID's own settings.
                    session.SetAutoConnectUsbDevicesOnStartup(Preference.AutoConnectUsbDevicesOnStartup);
                }
            }
        }

        /// <summary>
        /// A null policy object or a null policy value leaves the switch editable; any policy value
        /// locks it.
        /// </summary>
        public virtual bool AutoConnectUsbOnStartupEnabled => groupPolicies?.AutoConnectUsbOnStartup == null;

        /// <summary>
        /// Disposes the old device views and rebuilds them from the session's current devices. It
        /// then notifies the three properties that read session state.
        /// </summary>
        public override void OnActivated()
        {
            foreach (var usbDeviceView in UsbDevices)
            {
                (usbDeviceView as IDisposable)?.Dispose();
            }
            UsbDevices.Clear();

            foreach (var usbDevice in session.EnumerateUsbDevices())
            {
                var usbDeviceView = sessionViewFactory.CreateUsbDeviceView(usbDevice, session);
                UsbDevices.Add(usbDeviceView);
            }
            // These are raised here because they read the session directly and nothing else
            // notifies them on activation.
            RaisePropertyChanged(nameof(AutoConnectUsbOnStartup));
            RaisePropertyChanged(nameof(AutoConnectUsbOnInsert));
            RaisePropertyChanged(nameof(UsbSessionStateText));
        }

        public override void OnDeactivated()
        {
            // Make ContentDialog deactivated as well if it's shown in context of
            // current view.
            contentDialogService.Hide(this);
        }

        public virtual bool AutoConnectUsbOnInsert
        {
            get => session?.AutoConnectUsbOnInsert ?? false;
            set
            {
                // Captured before the write so the device loop below runs only when the value
                // actually changes.
                var old = AutoConnectUsbOnInsert;
                session.AutoConnectUsbOnInsert = value;

                // Broadcast notification to others so that they can update themselves.
                Preference.AutoConnectUsbOnInsert = value;

                RaisePropertyChanged();

                // Same rule as the startup switch: devices follow only on a real change and when
                // the per-device list is not disabled.
                if (old != value && !groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList))
                {
                    foreach (var usbDeviceView in UsbDevices)
                    {
                        usbDeviceView.AutoConnectUsbOnInsert = value;
                    }

                    // Update @all and VID_PID's own settings.
                    session.SetAutoConnectUsbDevicesOnInsert(Preference.AutoConnectUsbDevicesOnInsert);
                }
            }
        }

        ObservableCollection<IUsbDeviceView> usbDevices = new ObservableCollection<IUsbDeviceView>();

        /// <summary>
        /// Any policy value locks the insert switch; only an unset policy leaves it editable.
        /// </summary>
        public virtual bool AutoConnectUsbOnInsertEnabled => !groupPolicies.AutoConnectUsbOnInsert.HasValue;

        /// <summary>
        /// Example: Initializing with an empty device list shows the NoDevices text; any other case
        /// shows the state's localized description.
        /// </summary>
        public string UsbSessionStateText
        {
            get
            {
                // The UWP SDK should return NotAvailable. Special case just for safety purpose.
                if (session.UsbSessionState == UsbSessionState.Initializing && !UsbDevices.Any())
                {
                    return (string) localizer["UsbSessionState.NoDevices"];
                }

                return session.UsbSessionState.GetDescription(localizer);
            }
        }

        /// <summary>
        /// Created once, on first read. After a device's dialog closes, a device left with either
        /// flag off turns the matching session switch off through its setter. If that switch was on
        /// and the per-device list is allowed, the setter then sets that flag to false on every
        /// device view.
        /// </summary>
        public ICommand ShowAutoConnectSettingDialogCommand
        {
            get => showAutoConnectSettingDialogCommand ??= new DelegateCommand<IUsbDeviceView>(
                async (usbDevice) =>
                {
                    // Resolved on each run, so the dialog is parented to whichever window is
                    // current at that moment.
                    var parentWindow = Container.Resolve<ICurrentWindowService>().CurrentWindow;

                    await contentDialogService.ShowAsync(
                        new UsbCustomAutoConnectDialog { DataContext = usbDevice },
                        parentWindow, this);

                    if (!usbDevice.AutoConnectUsbOnInsert)
                    {
                        AutoConnectUsbOnInsert = false;
                    }

                    if (!usbDevice.AutoConnectUsbOnStartup)
                    {
                        AutoConnectUsbOnStartup = false;
                    }
                });
        }

        /// <summary>
        /// Re-runs OnActivated, so each execution disposes and rebuilds the device list and
        /// refreshes the state properties.
        /// </summary>
        public ICommand LoadingDevicesCommand
        {
            get => loadingDevicesCommand ??= new DelegateCommand(OnActivated);
        }

        private readonly IContentDialogService contentDialogService;
        private ICommand showAutoConnectSettingDialogCommand;
        private ICommand loadingDevicesCommand;
        private readonly IGroupPolicies groupPolicies;

        public SessionUsbViewModel(ISession session, IServiceContainer container, IContentDialogService contentDialogService, IGroupPolicies groupPolicies, ISessionViewFactory sessionViewFactory, IStringLocalizer localizer) : base(session, sessionViewFactory, localizer)
        {
            Container = container;
            this.contentDialogService = contentDialogService;
            this.groupPolicies = groupPolicies;
        }
    }
}
