/*
 * Presents a server certificate problem during sign-in and lets the user continue, cancel or
 * inspect the peer certificates. OnNavigatedTo reduces the server's trust state and the screen's
 * "@peerCertificatesErrorCode" value to a single error code. That code then decides button
 * visibility, error-text visibility and the localized description. The view registers itself
 * through PeerCertificateView, so the show-certificates command can reach its window handle and
 * open the native certificate dialog owned by that window.
 */
using Microsoft.Extensions.Localization;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Controls;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class PeerCertificateViewModel : BindableBase, INavigationAware
{
    private DelegateCommand cancelCommand;
    private DelegateCommand showCertsCommand;
    private DelegateCommand continueCommand;
    private IAuthenticationScreen screen;
    /// <summary>
    /// Set only in OnNavigatedTo; ContinueButtonVisible, ErrorTextVisible and CertErrorText are all
    /// computed from it.
    /// </summary>
    private PeerCertificateErrorCode certErrorCode;
    private AttachableBehavior<UserControl> peerCertificateView;
    private IStringLocalizer localizer;

    public bool ContinueButtonVisible
    {
        get
        {
            // ServerCertError, AccessToThumbprintStoreFailed and None all hide the continue
            // button.
            return certErrorCode == PeerCertificateErrorCode.WarnButProceed ||
                certErrorCode == PeerCertificateErrorCode.ServerCertMismatch;
        }
    }

    public bool ErrorTextVisible
    {
        get
        {
            // Only a failure to reach the thumbprint store shows the extra error text.
            return certErrorCode == PeerCertificateErrorCode.AccessToThumbprintStoreFailed;
        }
    }

    public string CertErrorText
    {
        get
        {
            return certErrorCode.GetDescription(localizer);
        }
    }

    public string ServerUrl => screen?.Server.Uri.ToString();

    public string Error => screen?.Error;

    public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

    /// <summary>
    /// Created on first read; the view attaches its UserControl to it, and ShowCertsCommand reads
    /// that control back to find the hosting window.
    /// </summary>
    public IAttachableBehavior PeerCertificateView => peerCertificateView ?? (peerCertificateView = new AttachableBehavior<UserControl>());

    public DelegateCommand ContinueCommand =>
        continueCommand ?? (continueCommand = new DelegateCommand(delegate {
            screen.Server.ContinueAuthentication();
        }));

    public DelegateCommand CancelCommand =>
        cancelCommand ?? (cancelCommand = new DelegateCommand(delegate {
            screen.Server.CancelLogin(screen.IsReAuthentication);
        }));

    public DelegateCommand ShowCertsCommand =>
        showCertsCommand ?? (showCertsCommand = new DelegateCommand(delegate {
            // A null screen or an empty certificate list leaves the dialog closed.
            if (screen?.Server.PeerCertificates.Count > 0)
            {
                // The control's HwndSource handle becomes the dialog owner, so the control has to
                // be attached and shown inside a window.
                IntPtr handle = ((HwndSource) PresentationSource.FromVisual(PeerCertificateView.GetAssociatedObject<UserControl>())).Handle;
                X509CertificateControl.ShowCertificateDialog(screen.Server.PeerCertificates, handle);
            }
        }));

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        // One instance serves every navigation; OnNavigatedTo recomputes all state each time.
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");

        PeerCertificateErrorCode peerCertificatesErrorCode = screen.GetValue<PeerCertificateErrorCode>("@peerCertificatesErrorCode");
        // An untrusted server overrides the screen's code. If the server preference still marks
        // the certificate valid, the result is ServerCertError and continue stays hidden.
        // Otherwise it is WarnButProceed and continue is shown.
        if (screen.Server.ServerTrustState == CertificateState.Untrusted)
        {
            bool isValidServer = screen.Server.ServerPreference.IsValidCertificate;
            if (isValidServer)
            {
                certErrorCode = PeerCertificateErrorCode.ServerCertError;
            }
            else
            {
                certErrorCode = PeerCertificateErrorCode.WarnButProceed;
            }
        }
        else if (peerCertificatesErrorCode == PeerCertificateErrorCode.ServerCertMismatch ||
                 peerCertificatesErrorCode == PeerCertificateErrorCode.AccessToThumbprintStoreFailed)
        {
            certErrorCode = peerCertificatesErrorCode;
        }
        else
        {
            // Any other code maps to Success.
            certErrorCode = PeerCertificateErrorCode.None;
        }

        // These properties are computed, so the view only sees the new screen and error code once
        // they are announced.
        RaisePropertyChanged(nameof(ServerUrl));
        RaisePropertyChanged(nameof(Error));
        RaisePropertyChanged(nameof(ContinueButtonVisible));
        RaisePropertyChanged(nameof(ErrorTextVisible));
        RaisePropertyChanged(nameof(CertErrorText));
        RaisePropertyChanged(nameof(ServerTrustState));
    }

    public PeerCertificateViewModel(IStringLocalizer localizer)
    {
        this.localizer = localizer;
    }
}
