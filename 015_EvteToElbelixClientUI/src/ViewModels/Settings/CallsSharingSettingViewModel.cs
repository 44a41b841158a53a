/*
 * Binds the calls-sharing options of a settings page to the shared IPreference store and keeps no
 * state of its own beyond that reference. Each setter writes the preference only when the value
 * changes, then raises PropertyChanged. The WebRTC sharing flag is also pushed to every session of
 * the current Server. On navigation the base handling runs first, then the base helper
 * RaisePropertiesChangedOnNavigatedTo is called.
 */
using Prism.Regions;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class CallsSharingSettingViewModel : ServerSettingViewModelBase
    {
        private readonly IPreference preference;

        [NavigatedToSupported]
        public bool WebrtcSharingAllowed
        { 
            get => preference.WebrtcSharingAllowed;
            set
            {
                // Skipping equal values stops a rebind from raising PropertyChanged again or
                // resetting every session's permission.
                if (value != preference.WebrtcSharingAllowed)
                {
                    preference.WebrtcSharingAllowed = value;
                    RaisePropertyChanged(nameof(WebrtcSharingAllowed));
                    // If Server is null, the expression is null, the type pattern fails and the
                    // loop is skipped; sessions receive the stored preference rather than value.
                    if (Server?.Sessions.OrEmpty() is IEnumerable<ISession> sessions)
                        foreach (var session in sessions)
                            session.SetWebrtcSharingPerm(preference.WebrtcSharingAllowed);
                }
            }
        }

        [NavigatedToSupported]
        public bool EnableWebRTCRedirection
        {
            get => preference.IsWebRTCRedirectionEnabled;
            set
            {
                if (value != preference.IsWebRTCRedirectionEnabled)
                {
                    preference.IsWebRTCRedirectionEnabled = value;
                    RaisePropertyChanged(nameof(EnableWebRTCRedirection));
                }
            }
        }

        [NavigatedToSupported]
        public bool WebrctSuppressSharingPrompt
        {
            get => preference.WebrctSuppressSharingPrompt;
            set
            {
                if (value != preference.WebrctSuppressSharingPrompt)
                {
                    preference.WebrctSuppressSharingPrompt = value;
                    RaisePropertyChanged(nameof(WebrctSuppressSharingPrompt));
                }
            }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            RaisePropertiesChangedOnNavigatedTo();
        }

        public CallsSharingSettingViewModel(IPreference preference)
        {
            this.preference = preference;
        }
    }
}
