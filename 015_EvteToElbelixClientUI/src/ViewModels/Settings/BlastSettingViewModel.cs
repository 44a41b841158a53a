/*
 * Exposes the Blast display codec and network options as bindable properties for a settings view.
 * Each getter returns the group policy value when one is set and otherwise the stored preference;
 * HEVC, HDR and AV1 also require the client service to report hardware support. Setters have no
 * effect while a policy fixes the value; otherwise they store the preference, update the running
 * client instance and raise notifications for dependent properties. The ToolTip properties return
 * the admin-lock or unsupported-hardware text, or an empty string, and the Is…Enabled properties
 * tell the view which controls can be edited.
 */
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class BlastSettingViewModel : BindableBase
    {
        public IPreference Preference => preference;

        private readonly IPreference preference;
        private readonly IClientService clientService;
        private readonly IGroupPolicies groupPolicies;

        public bool BlastAllowBlastCodec
        {
            get => groupPolicies.AllowClientBlastCodec ?? Preference.BlastAllowBlastCodec;
            set
            {
                // Turning off the Blast codec while H.264 is off routes through the BlastAllowH264
                // setter to turn H.264 on; that setter's value is true, so it does not call back
                // here.
                if (!groupPolicies.AllowClientBlastCodec.HasValue)
                {
                    Preference.BlastAllowBlastCodec = value;
                    ElbelixClient.Current().AllowClientBlastCodec = value;
                    // In case all codecs are disabled which is not what the user wants.
                    if (!value && !BlastAllowH264)
                    {
                        BlastAllowH264 = true;
                    }
                    RaisePropertyChanged(nameof(BlastAllowBlastCodec));
                }
            }
        }
       
        public string BlastAllowBlastCodecToolTip => groupPolicies.AllowClientBlastCodec.HasValue ? Resources.SettingLockedByAdmin_Text : "";

        public bool BlastAllowH264
        {
            get => groupPolicies.AllowClientH264 ?? Preference.BlastAllowH264;
            set
            {
                // Mirrors the Blast codec setter, and also notifies IsBlastAllowH264YUV444Enabled
                // because that flag depends on this value.
                if (!groupPolicies.AllowClientH264.HasValue)
                {
                    Preference.BlastAllowH264 = value;
                    ElbelixClient.Current().AllowClientH264 = value;
                    // In case all codecs are disabled which is not what the user wants.
                    if (!value && !BlastAllowBlastCodec)
                    {
                        BlastAllowBlastCodec = true;
                    }
                    RaisePropertyChanged(nameof(BlastAllowH264));
                    RaisePropertyChanged(nameof(IsBlastAllowH264YUV444Enabled));
                }
            }
        }

        public string BlastAllowH264ToolTip => groupPolicies.AllowClientH264.HasValue ? Resources.SettingLockedByAdmin_Text : "";

        public bool BlastAllowH264YUV444
        {
            // A policy that disallows H.264 forces this to false whatever the YUV 4:4:4 policy or
            // preference says.
            get => groupPolicies.AllowClientH264 == false ? false : (groupPolicies.AllowClientH264YUV444 ?? Preference.BlastAllowH264YUV444);
            set
            {
                if (!groupPolicies.AllowClientH264YUV444.HasValue)
                {
                    Preference.BlastAllowH264YUV444 = value;
                    ElbelixClient.Current().AllowClientH264YUV444 = value;
                    RaisePropertyChanged(nameof(BlastAllowH264YUV444));
                }
            }
        }

        /// <summary>
        /// Shown as locked either when H.264 itself is disallowed by policy or when the YUV 4:4:4
        /// policy is set.
        /// </summary>
        public string BlastAllowH264YUV444ToolTip => (groupPolicies.AllowClientH264 == false || groupPolicies.AllowClientH264YUV444.HasValue) ? Resources.SettingLockedByAdmin_Text : "";

        public bool BlastAllowHEVC
        {
            get => clientService.HardwareSupportsHEVC && (groupPolicies.AllowClientHEVC ?? Preference.BlastAllowHEVC);
            set
            {
                if (!groupPolicies.AllowClientHEVC.HasValue)
                {
                    // Dependent HEVC YUV 4:4:4 and HDR enable flags are notified because both read
                    // BlastAllowHEVC.
                    Preference.BlastAllowHEVC = value;
                    ElbelixClient.Current().AllowClientHEVC = value;
                    RaisePropertyChanged(nameof(BlastAllowHEVC));
                    RaisePropertyChanged(nameof(IsBlastAllowHEVCYUV444Enabled));
                    RaisePropertyChanged(nameof(IsBlastAllowHDREnabled));
                }
            }
        }

        public bool IsBlastAllowHEVCEnabled => clientService.HardwareSupportsHEVC && !groupPolicies.AllowClientHEVC.HasValue;

        /// <summary>
        /// The hardware check comes first, so unsupported hardware shows the unsupported-hardware
        /// text even when a policy is also set.
        /// </summary>
        public string BlastAllowHEVCToolTip => clientService.HardwareSupportsHEVC ? (groupPolicies.AllowClientHEVC.HasValue ? Resources.SettingLockedByAdmin_Text : "") : Resources.SettingNotSupportedByHardware_Text;

        public bool BlastAllowHEVCYUV444
        {
            // Requires both HEVC and HEVC YUV 4:4:4 hardware support, and a policy that disallows
            // HEVC forces false.
            get => clientService.HardwareSupportsHEVC && clientService.HardwareSupportsHEVCYUV444 && ((groupPolicies.AllowClientHEVC == false) ? false : (groupPolicies.AllowClientHEVCYUV444 ?? Preference.BlastAllowHEVCYUV444));
            set
            {
                if (!groupPolicies.AllowClientHEVCYUV444.HasValue)
                {
                    Preference.BlastAllowHEVCYUV444 = value;
                    ElbelixClient.Current().AllowClientHEVCYUV444 = value;
                    RaisePropertyChanged(nameof(BlastAllowHEVCYUV444));
                }
            }
        }

        public string BlastAllowHEVCYUV444ToolTip => clientService.HardwareSupportsHEVC && clientService.HardwareSupportsHEVCYUV444 ? ((groupPolicies.AllowClientHEVC == false || groupPolicies.AllowClientHEVCYUV444.HasValue) ? Resources.SettingLockedByAdmin_Text : "") : Resources.SettingNotSupportedByHardware_Text;

        public bool BlastAllowHDR
        {
            // Same gating as HEVC YUV 4:4:4, using the HDR hardware flag and the HDR policy.
            get => clientService.HardwareSupportsHEVC && clientService.HardwareSupportsHEVCHDR && ((groupPolicies.AllowClientHEVC == false) ? false : (groupPolicies.AllowClientHDR ?? Preference.BlastAllowHDR));
            set
            {
                if (!groupPolicies.AllowClientHDR.HasValue)
                {
                    Preference.BlastAllowHDR = value;
                    ElbelixClient.Current().AllowClientHDR = value;
                    RaisePropertyChanged(nameof(BlastAllowHDR));
                }
            }
        }

        /// <summary>
        /// Editable only with HDR hardware support, HEVC currently on and no HDR policy.
        /// </summary>
        public bool IsBlastAllowHDREnabled => clientService.HardwareSupportsHEVCHDR && BlastAllowHEVC && !groupPolicies.AllowClientHDR.HasValue;

        public string BlastAllowHEVCHDRToolTip => clientService.HardwareSupportsHEVC && clientService.HardwareSupportsHEVCHDR ? ((groupPolicies.AllowClientHEVC == false || groupPolicies.AllowClientHDR.HasValue) ? Resources.SettingLockedByAdmin_Text : "") : Resources.SettingNotSupportedByHardware_Text;

        public bool BlastAllowAV1
        {
            get => clientService.HardwareSupportsAV1 && (groupPolicies.AllowClientAV1 ?? Preference.BlastAllowAV1);
            set
            {
                if (!groupPolicies.AllowClientAV1.HasValue)
                {
                    Preference.BlastAllowAV1 = value;
                    ElbelixClient.Current().AllowClientAV1 = value;
                    RaisePropertyChanged(nameof(BlastAllowAV1));
                }
            }
        }

        public bool IsBlastAllowAV1Enabled => clientService.HardwareSupportsAV1 && !groupPolicies.AllowClientAV1.HasValue;

        public string BlastAllowAV1ToolTip => clientService.HardwareSupportsAV1 ? (groupPolicies.AllowClientAV1.HasValue ? Resources.SettingLockedByAdmin_Text : "") : Resources.SettingNotSupportedByHardware_Text;

        public bool BlastThroughProxy
        {
            get => groupPolicies.BlastConnectThroughProxy ?? Preference.BlastThroughProxy;
            set
            {
                if (!groupPolicies.BlastConnectThroughProxy.HasValue)
                {
                    Preference.BlastThroughProxy = value;
                    // The preference is copied to the client's BlastAllowProxy option.
                    ElbelixClient.Current().BlastAllowProxy = value;
                    RaisePropertyChanged(nameof(BlastThroughProxy));
                }
            }
        }

        public string BlastThroughProxyToolTip => groupPolicies.BlastConnectThroughProxy.HasValue ? Resources.SettingLockedByAdmin_Text : "";

        public bool BlastDisableNetworkStateDisplay
        {
            get => groupPolicies.DisableDisplayNetworkState ?? Preference.DisableDisplayNetworkState;
            set
            {
                if (!groupPolicies.DisableDisplayNetworkState.HasValue)
                {
                    Preference.DisableDisplayNetworkState = value;
                    // Also records that the value was set from here. Unlike the codec setters,
                    // this one updates only preferences and not the running client.
                    Preference.DisableDisplayNetworkStateManually = true;
                    RaisePropertyChanged(nameof(BlastDisableNetworkStateDisplay));
                }
            }
        }

        public string BlastDisableNetworkStateDisplayToolTip => groupPolicies.DisableDisplayNetworkState.HasValue ? Resources.SettingLockedByAdmin_Text : "";

        public IGroupPolicies GroupPolicies => groupPolicies;

        /// <summary>
        /// Depends on the effective H.264 value, so H.264 being off disables the YUV 4:4:4 control
        /// too.
        /// </summary>
        public bool IsBlastAllowH264YUV444Enabled => BlastAllowH264 && !groupPolicies.AllowClientH264YUV444.HasValue;

        /// <summary>
        /// Requires YUV 4:4:4 hardware support, effective HEVC on and no YUV 4:4:4 policy.
        /// </summary>
        public bool IsBlastAllowHEVCYUV444Enabled => clientService.HardwareSupportsHEVCYUV444 && BlastAllowHEVC && !groupPolicies.AllowClientHEVCYUV444.HasValue;

        public BlastSettingViewModel(IPreference preference,
            IGroupPolicies groupPolicies,
            IClientService clientService)
        {
            this.preference = preference;
            this.groupPolicies = groupPolicies;
            this.clientService = clientService;
        }
    }
}
