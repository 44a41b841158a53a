/*
 * Backs a consent dialog for WebRTC sharing. It is built with the sharing response and chooses the
 * localized prompt text from that response's reconnect flag. The allow and deny commands both end
 * in one method. That method stores the checkbox state and the decision in preferences, passes the
 * same response to the sharing service and closes the dialog window resolved from the container.
 */
using Microsoft.Extensions.Localization;
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Remote.Services;

namespace EvteTo.Elbelix.Client.Remote.ViewModels
{
    public class WebrtcSharingConsentDialogViewModel : BindableBase, IServiceClient
    {
        private readonly IStringLocalizer localizer;
        private readonly IPreference preference;
        private readonly IWebrtcSharingService webrtcSharingService;

        public IServiceContainer Container { get; private init; }

        public IWindowService? WebrtcSharingConsentDialog => Container.Resolve<IWindowService>();

        /// <summary>
        /// Set once in the constructor; it picks the prompt text and is passed unchanged to the
        /// sharing service whatever the user decides.
        /// </summary>
        private WebrtcSharingResponse response;

        public WebrtcSharingConsentDialogViewModel(IServiceContainer container, IPreference preference,
            IStringLocalizer localizer, IWebrtcSharingService webrtcSharingService, WebrtcSharingResponse response)
        {
            Container = container;
            this.preference = preference;
            this.localizer = localizer;
            this.webrtcSharingService = webrtcSharingService;
            this.response = response;
        }

        /// <summary>
        /// Starts as true, so confirming without clearing the checkbox stores the prompt as
        /// suppressed.
        /// </summary>
        private bool suppressPrompt = true;

        public bool SuppressPrompt
        {
            get => suppressPrompt;
            set => SetProperty(ref suppressPrompt, value);
        }

        /// <summary>
        /// For example, a response with RequireReconnect true shows the
        /// "WebrtcSharingPromptWithReconnect.Text" resource; otherwise "WebrtcSharingPrompt.Text".
        /// The cast turns the localized result into its string value.
        /// </summary>
        public string ConsentText => (string)(response.RequireReconnect
            ? localizer.GetString("WebrtcSharingPromptWithReconnect.Text")
            : localizer.GetString("WebrtcSharingPrompt.Text"));

        #region Commands

        private DelegateCommand? allowWebrtcSharingCommand;

        public DelegateCommand? AllowWebrtcSharingCommand =>
            allowWebrtcSharingCommand ?? (allowWebrtcSharingCommand = new DelegateCommand(() => { ConfirmWebrtcSharing(true); }));

        private DelegateCommand? denyWebrtcSharingCommand;

        public DelegateCommand? DenyWebrtcSharingCommand =>
            denyWebrtcSharingCommand ?? (denyWebrtcSharingCommand = new DelegateCommand(() => { ConfirmWebrtcSharing(false); }));

        #endregion

        /// <summary>
        /// The allowed flag reaches only the preference; PermitWebrtcSharing receives just the
        /// original response, so allow and deny differ only in what is stored.
        /// </summary>
        private void ConfirmWebrtcSharing(bool allowed)
        {
            preference.WebrctSuppressSharingPrompt = SuppressPrompt;
            preference.WebrtcSharingAllowed = allowed;

            webrtcSharingService.PermitWebrtcSharing(response);

            WebrtcSharingConsentDialog?.Close();
        }
    }
}
