/*
 * Backs the view shown when a server certificate fails the SSL check. Navigation hands it the
 * error details. The user can view the certificates, cancel by disconnecting, or proceed with the
 * connection for the two continuable error codes. Url and Error have private setters that raise
 * nothing, so OnNavigatedTo announces its changes explicitly.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Controls;
using System.Security.Cryptography.X509Certificates;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class CertificateErrorViewModel : BindableBase, INavigationAware
    {
        private readonly ILogger logger;

        private DelegateCommand cancelCommand;
        private IServer server;
        private X509Certificate2Collection certificates;
        private ISecondaryConnection secondaryConnection;
        private PeerCertificateErrorCode certErrorCode;
        private IAttachableBehavior certErrorView;
        private IStringLocalizer localizer;
        private DelegateCommand showCertsCommand;
        private DelegateCommand continueCommand;

        public string CertErrorText => certErrorCode.GetDescription(localizer);

        public string Url { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Only ServerCertMismatch and WarnButProceed let the user continue. The same test picks
        /// the trust badge: Intermediate rather than Untrusted.
        /// </summary>
        public bool CanContinue => certErrorCode == PeerCertificateErrorCode.ServerCertMismatch
                || certErrorCode == PeerCertificateErrorCode.WarnButProceed;

        public CertificateState ServerTrustState => CanContinue ?
            CertificateState.Intermediate : CertificateState.Untrusted;

        public IAttachableBehavior CertErrorView => certErrorView ?? (certErrorView = new AttachableBehavior<UserControl>());

        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
        {
            server?.Disconnect(false);
        }));

        public DelegateCommand ContinueCommand => continueCommand ?? (continueCommand = new DelegateCommand(() =>
        {
            // Passes the secondary connection captured from the navigation arguments back to the
            // server, so the connection can go on.
            server.ProceedToConnection(secondaryConnection);
        }));

        public DelegateCommand ShowCertsCommand => showCertsCommand ?? (showCertsCommand = new DelegateCommand(() =>
        {
            // Does nothing when there are no certificates to show.
            if (certificates?.Count > 0)
            {
                // The certificate dialog is given the handle of the native window that hosts the
                // attached control, found through its HwndSource.
                IntPtr handle = (PresentationSource.FromVisual(CertErrorView.GetAssociatedObject<UserControl>()) as System.Windows.Interop.HwndSource).Handle;
                X509CertificateControl.ShowCertificateDialog(certificates, handle);
            }
        }));

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes the region reuse this instance for every navigation, so
            // OnNavigatedTo must overwrite all state.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Expects a ServerCertificateErrorEventArgs under the "args" key.
            ServerCertificateErrorEventArgs args = navigationContext.Parameters.GetValue<ServerCertificateErrorEventArgs>("args");
            server = args?.Server;
            Url = args.Url;
            Error = args.Error;
            certErrorCode = args.PeerCertificateErrorCode;
            certificates = args.Certificates;
            secondaryConnection = args.SecondaryConnection;
            // Logged before Error is cleared, so the log keeps the full detail.
            logger.LogInformation($"Connect to server {server.Uri} failed for SSL error: {certErrorCode}, {Error}");

            // For an untrusted certificate the detail text is cleared, leaving only the localized
            // description.
            if (certErrorCode == PeerCertificateErrorCode.ServerCertError)
            {
                Error = string.Empty;
            }

            // These notifications refresh the bound text and the Continue option for the newly
            // received error.
            RaisePropertyChanged(nameof(Error));
            RaisePropertyChanged(nameof(Url));
            RaisePropertyChanged(nameof(CertErrorText));
            RaisePropertyChanged(nameof(CanContinue));
        }

        public CertificateErrorViewModel(IStringLocalizer localizer, ILogger logger)
        {
            this.localizer = localizer;
            this.logger = logger;
        }
    }
}
