/*
 * Backs the SecurID passcode sign-in form: username, passcode, labels, header, error and an RSA
 * logo flag. OnNavigatedTo loads a screen named "SecurIdPasscode" and sets the lock state and
 * error. It prefills the username only when there is no error, then resets the passcode and
 * resolves the texts in SetAuthHeadAndLabels. Labels are taken first from the screen, then from
 * group policies, then from built-in resources. Login publishes ServerConnectingEvent, submits the
 * username and passcode, then wipes the passcode.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Security;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.SDK;
using VMP = EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class SecurIdPasscodeAuthViewModel : BindableBase, INavigationAware
{
    private readonly IEventAggregator eventAggregator;
    private IApplicationResources applicationResources;
    private DelegateCommand loginCommand;
    private IAuthenticationScreen screen;
    private string username;
    private string authHeader;
    private string usernameLabel;
    private string passcodeLabel;
    private IGroupPolicies groupPolicies;
    private DelegateCommand cancelCommand;
    private SecureString passcode;
    private string error;
    private bool isRsaLogoVisible;
    private bool isUserLocked;
    private bool isErrorFooterVisible;

    public string ServerUrl => screen?.Server.Uri.ToString();

    public bool IsHideServerInfo => screen?.Server?.IsHideServerInfo == true;

    public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

    public string Error
    {
        get
        {
            return error;
        }
        set
        {
            // The footer is worked out from the incoming value, not the stored one. A policy
            // footer with a null or empty error gives false; both non-empty gives true.
            IsErrorFooterVisible = !string.IsNullOrEmpty(ErrorFooterText) && !string.IsNullOrEmpty(value);
            SetProperty(ref error, value);
        }
    }

    public string ErrorFooterText => groupPolicies.ErrorFooterText;

    public bool IsErrorFooterVisible
    {
        get
        {
            return isErrorFooterVisible;
        }
        set
        {
            SetProperty(ref isErrorFooterVisible, value);
        }
    }

    public string Username
    {
        get
        {
            return username;
        }
        set
        {
            SetProperty(ref username, value);
            // Only the username enables login; the passcode setter does not re-check LoginCommand,
            // so an empty passcode does not block it.
            LoginCommand.RaiseCanExecuteChanged();
        }
    }

    public bool IsUserLocked
    {
        get
        {
            return isUserLocked;
        }
        set
        {
            SetProperty(ref isUserLocked, value);
        }
    }

    public SecureString Passcode
    {
        get
        {
            return passcode;
        }
        set
        {
            SetProperty(ref passcode, value);
        }
    }

    public string AuthHeader
    {
        get
        {
            return authHeader;
        }
        private set
        {
            SetProperty(ref authHeader, value);
        }
    }

    public string UsernameLabel
    {
        get
        {
            return usernameLabel;
        }
        private set
        {
            SetProperty(ref usernameLabel, value);
        }
    }

    public string PasscodeLabel
    {
        get
        {
            return passcodeLabel;
        }
        set
        {
            SetProperty(ref passcodeLabel, value);
        }
    }

    public bool IsRsaLogoVisible
    {
        get
        {
            return isRsaLogoVisible;
        }
        set
        {
            SetProperty(ref isRsaLogoVisible, value);
        }
    }

    /// <summary>
    /// Looked up by resource key each time the property is read.
    /// </summary>
    public Geometry Image => applicationResources.Lookup<Geometry>("RsaLogo/2px");

    public DelegateCommand LoginCommand =>
        loginCommand ?? (loginCommand = new DelegateCommand(Login, CanLogin));

    public DelegateCommand CancelCommand =>
        cancelCommand ?? (cancelCommand = new DelegateCommand(delegate {
            screen.Server.CancelLogin(screen.IsReAuthentication);
        }));

    private void Login()
    {
        if (screen != null) {
            eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
            screen.Server.SubmitSecurIdPasscode(Username, Passcode);
        }
        // Clear wipes the passcode contents before the reference is dropped, so nothing is left in
        // the field for the next attempt.
        Passcode?.Clear();
        Passcode = null;
    }

    private bool CanLogin()
    {
        return !string.IsNullOrEmpty(Username);
    }

    private void SetAuthHeadAndLabels()
    {
        string uLabel = screen.GetValue<string>("@usernameLabel");
        string pLabel = screen.GetValue<string>("@passcodeLabel");
        string authHeader = screen.GetValue<string>("@authHeader");

        // Policy values are used only when the screen gives neither label. In that case the policy
        // header also replaces the screen header, even when the policy header is empty.
        if (string.IsNullOrEmpty(uLabel) && string.IsNullOrEmpty(pLabel)) {
            uLabel = groupPolicies.UsernameLabel;
            pLabel = groupPolicies.PasscodeLabel;
            authHeader = groupPolicies.AuthHeader;
        }

        // Restores the screen header if the policy gave none. For example, a screen with a header
        // but no labels, under a policy with no header, keeps the screen's header.
        if (string.IsNullOrEmpty(authHeader)) {
            authHeader = screen.GetValue<string>("@authHeader");
        }

        // Any label still empty after the screen and policy steps falls back to the built-in
        // resource text.
        if (string.IsNullOrEmpty(uLabel)) {
            uLabel = VMP.Resources.UsernameLabel_Text;
        }

        if (string.IsNullOrEmpty(pLabel)) {
            pLabel = VMP.Resources.PasscodeLabel_Text;
        }

        UsernameLabel = uLabel;
        PasscodeLabel = pLabel;
        AuthHeader = authHeader;
    }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        // The instance is reused only for a screen named "SecurIdPasscode"; other screens get a
        // different view instance.
        return navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen")?.Name == "SecurIdPasscode";
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
        // A true "@userreadonly" makes the username come from the screen's "@user" value instead
        // of preferences.
        IsUserLocked = screen.GetValue<bool>("@userreadonly");
        Error = screen.Error;

        // Prefill happens only when there is no error, so after a failed attempt the username
        // already in the field is kept.
        if (string.IsNullOrEmpty(Error)) {
            // A token user name is preferred over the plain user name when both are set.
            string username = screen.Server.ParametricPreference?.TokenUserName ?? screen.Server.ParametricPreference?.UserName;

            if (IsUserLocked) {
                Username = screen.GetValue<string>("@user");
            }
            else {
                Username = username;
                if (string.IsNullOrEmpty(Username)) {
                    // Falls back to the last RSA user unless the DontDisplayLastUserName policy is
                    // true; a null policy value still shows the last user.
                    Username = groupPolicies.DontDisplayLastUserName == true ? null : screen.Server?.ServerPreference.LastRSAUser;
                }
            }
        }
        // The passcode is cleared on every visit, so one is never carried over to a new prompt.
        Passcode = null;
        // The RSA logo is shown only when the screen's passcode type is RSA_SECURID.
        IsRsaLogoVisible = screen.GetValue<ElbelixPasscodeAuthType>("@SecurIdPasscodeAuthType") == ElbelixPasscodeAuthType.RSA_SECURID;

        SetAuthHeadAndLabels();
        // ServerUrl, IsHideServerInfo and ServerTrustState are computed from the screen, so they
        // must be announced after it changes.
        RaisePropertyChanged(nameof(ServerUrl));
        RaisePropertyChanged(nameof(IsHideServerInfo));
        RaisePropertyChanged(nameof(Error));
        RaisePropertyChanged(nameof(ServerTrustState));
    }

    public SecurIdPasscodeAuthViewModel(IEventAggregator eventAggregator, IGroupPolicies groupPolicies, IApplicationResources applicationResources)
    {
        this.eventAggregator = eventAggregator;
        this.groupPolicies = groupPolicies;
        this.applicationResources = applicationResources;
    }
}
