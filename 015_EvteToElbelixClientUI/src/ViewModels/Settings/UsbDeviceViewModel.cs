/*
 * Wraps one USB device for the settings list with a connect switch and two auto-connect switches,
 * one for session startup and one for device insertion. For each auto-connect switch, a group
 * policy value, when set, decides it and locks it. Otherwise a global preference turns it on for
 * every device, and failing that the device's Vid/Pid pair in a per-device preference list does.
 * Connect requests stay pending until the device raises Connected or Disconnected.
 */
namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using Prism.Mvvm;
    using System;
    using System.Linq;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Extensions;
    using EvteTo.Elbelix.Client.UI.Contracts;
    using Contracts = EvteTo.Elbelix.Client.Contracts;

    public class UsbDeviceViewModel : BindableBase, IUsbDeviceView
    {
        private readonly IStringLocalizer localizer;
        private readonly Contracts.Preferences.IGroupPolicies groupPolicies;
        private readonly ILogger logger;
        private readonly Contracts.Preferences.ISessionPreference preference;
        private readonly IUsbDevice usbDevice;
        private bool isPending;
        private bool isConnected;
        private bool disposed;
        private string autoConnectDesc;
        private bool autoConnectUsbOnInsert;
        private bool autoConnectUsbOnStartup;

        public string Name => usbDevice.Name;

        public string UsbStateText => usbDevice.State.GetDescription(localizer);

        public bool IsAvailable => usbDevice.State.IsAvailable();

        /// <summary>
        /// False while a connect or disconnect request is waiting for the device's event, so the
        /// switch can't be flipped again in between.
        /// </summary>
        public bool IsEnabled => usbDevice.State.IsAvailable() && !isPending;

        private Contracts.Preferences.ISessionPreference Preference => preference;

        public string AutoConnectDesc
        {
            get => autoConnectDesc;
            private set => SetProperty(ref autoConnectDesc, value);
        }

        public bool ShouldHideDesc => groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList)
            || (!AutoConnectUsbOnStartup && !AutoConnectUsbOnInsert);

        public bool AutoConnectUsbOnStartup
        {
            get => autoConnectUsbOnStartup;
            // SetProperty runs first so that the update method, and the description it builds,
            // read the new value.
            set
            {
                SetProperty(ref autoConnectUsbOnStartup, value);
                UpdateAutoConnectOnStartup(value);
            }
        }

        /// <summary>
        /// Policy comes first, then the global preference, then the device list; e.g. no policy,
        /// global flag off and the device's Vid/Pid in the startup list gives true.
        /// </summary>
        private bool EvaluateAutoConnectUsbOnStartup()
        {
            if (groupPolicies.AutoConnectUsbOnStartup.HasValue)
            {
                return groupPolicies.AutoConnectUsbOnStartup.Value;
            }

            if (Preference.AutoConnectUsbOnStartup)
            {
                return true;
            }

            return Preference.AutoConnectUsbDevicesOnStartup.Any(t => t.Item1 == usbDevice.Vid && t.Item2 == usbDevice.Pid);
        }

        /// <summary>
        /// Keeps the per-device list in step with the switch. With the global flag on, the device's
        /// entry is only ever removed, since the global flag already covers it; with it off, the
        /// entry is added for on and removed for off. The global flag itself is never changed here.
        /// </summary>
        public void UpdateAutoConnectOnStartup(bool enabled)
        {
            if (enabled)
            {
                if (Preference.AutoConnectUsbOnStartup)
                {
                    Preference.RemoveAutoConnectUsbDeviceOnStartup(usbDevice.Vid, usbDevice.Pid);
                }
                else
                {
                    Preference.AddAutoConnectUsbDeviceOnStartup(usbDevice.Vid, usbDevice.Pid);
                }
            }
            else
            {
                Preference.RemoveAutoConnectUsbDeviceOnStartup(usbDevice.Vid, usbDevice.Pid);
            }
            RaisePropertyChanged(nameof(AutoConnectUsbOnStartup));
            AutoConnectDesc = EvaluatesAutoConnectDesc();
        }

        /// <summary>
        /// A policy value locks the switch, whatever the preferences hold.
        /// </summary>
        public bool AutoConnectUsbOnStartupEnabled => !groupPolicies.AutoConnectUsbOnStartup.HasValue;


        public bool AutoConnectUsbOnInsert
        {
            get => autoConnectUsbOnInsert;
            set
            {
                SetProperty(ref autoConnectUsbOnInsert, value);
                UpdateAutoConnectOnInsert(value);
            }
        }

        private bool EvaluateAutoConnectOnInsert()
        {
            if (groupPolicies.AutoConnectUsbOnInsert.HasValue)
            {
                return groupPolicies.AutoConnectUsbOnInsert.Value;
            }

            if (Preference.AutoConnectUsbOnInsert)
            {
                return true;
            }

            return Preference.AutoConnectUsbDevicesOnInsert.Any(t => t.Item1 == usbDevice.Vid && t.Item2 == usbDevice.Pid);
        }

        /// <summary>
        /// Same list rules as UpdateAutoConnectOnStartup, applied to the insert list and the insert
        /// flag.
        /// </summary>
        private void UpdateAutoConnectOnInsert(bool enabled)
        {
            if (enabled)
            {
                if (Preference.AutoConnectUsbOnInsert)
                {
                    Preference.RemoveAutoConnectUsbDeviceOnInsert(usbDevice.Vid, usbDevice.Pid);
                }
                else
                {
                    Preference.AddAutoConnectUsbDeviceOnInsert(usbDevice.Vid, usbDevice.Pid);
                }
            }
            else
            {
                Preference.RemoveAutoConnectUsbDeviceOnInsert(usbDevice.Vid, usbDevice.Pid);
            }
            RaisePropertyChanged(nameof(AutoConnectUsbOnInsert));
            AutoConnectDesc = EvaluatesAutoConnectDesc();
        }

        public bool AutoConnectUsbOnInsertEnabled => !groupPolicies.AutoConnectUsbOnInsert.HasValue;

        /// <summary>
        /// The settings button goes when the custom list feature is disabled or both switches are
        /// locked by policy.
        /// </summary>
        public bool ShouldHideSettingButton => groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList)
            || (!AutoConnectUsbOnStartupEnabled && !AutoConnectUsbOnInsertEnabled);

        public bool IsConnected
        {
            get => isConnected;
            // The stored state is not changed here; it follows the device's Connected or
            // Disconnected event through OnConnectionStateChanged, and IsEnabled is false in
            // between.
            set
            {
                isPending = true;
                if (value)
                {
                    logger.LogDebug("Connect to usb device " + usbDevice.Name);
                    usbDevice.Connect();
                }
                else
                {
                    logger.LogDebug("Disconnect to usb device " + usbDevice.Name);
                    usbDevice.Disconnect();
                }
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Gives the localized when-text for the switches that are on, wrapped in the
        /// UsbDevice.AutoConnect format; with both off it returns the empty string, the same case
        /// in which ShouldHideDesc hides it.
        /// </summary>
        private string EvaluatesAutoConnectDesc()
        {
            var autoConnectWhenDesc = "";

            if (AutoConnectUsbOnStartup && AutoConnectUsbOnInsert)
            {
                autoConnectWhenDesc = localizer["UsbDevice.AutoConnect.WhenStartupAndInserted"];
            }
            else if (AutoConnectUsbOnStartup)
            {
                autoConnectWhenDesc = localizer["UsbDevice.AutoConnect.WhenStartup"];
            }
            else if (AutoConnectUsbOnInsert)
            {
                autoConnectWhenDesc = localizer["UsbDevice.AutoConnect.WhenInserted"];
            }

            return !string.IsNullOrEmpty(autoConnectWhenDesc) ? localizer["UsbDevice.AutoConnect", autoConnectWhenDesc] : autoConnectWhenDesc;
        }


        public UsbDeviceViewModel(IUsbDevice usbDevice,
            Contracts.Preferences.ISessionPreference preference,
            Contracts.Preferences.IGroupPolicies groupPolicies,
            IStringLocalizer localizer,
            ILogger logger)
        {
            this.usbDevice = usbDevice;
            this.preference = preference;
            this.groupPolicies = groupPolicies;
            this.logger = logger;
            this.localizer = localizer;
            
            isPending = usbDevice.State.IsPending();
            isConnected = usbDevice.State.IsConnected();
            this.usbDevice.Connected += (s, e) => OnConnectionStateChanged(true);
            this.usbDevice.Disconnected += (s, e) => OnConnectionStateChanged(false);
            // Assigning through the setters also runs the update methods, so construction writes
            // the evaluated value back to the preference lists and sets AutoConnectDesc. The
            // startup switch is set first, so its first description is built while the insert
            // switch is still false, and then rebuilt on the next line.
            AutoConnectUsbOnStartup = EvaluateAutoConnectUsbOnStartup();
            AutoConnectUsbOnInsert = EvaluateAutoConnectOnInsert();
        }

        /// <summary>
        /// Called from the device's events; clears the pending state set by the IsConnected setter
        /// and reports both properties.
        /// </summary>
        private void OnConnectionStateChanged(bool connected)
        {
            isPending = false;
            isConnected = connected;
            RaisePropertyChanged(nameof(IsConnected));
            RaisePropertyChanged(nameof(IsEnabled));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The flag makes later calls do nothing; the device is disposed only when it implements
        /// IDisposable and the call comes from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing && usbDevice is IDisposable disposableObj)
            {
                disposableObj.Dispose();
            }

            disposed = true;
        }
    }
}
