/*
 * Drives the OAuth code sign-in step for a server handed in as a navigation "screen". On arrival
 * it needs no user action. If a signed-in user can continue and a refresh token is stored,
 * Continue resumes the session. Otherwise Login starts authentication through the endpoint
 * service, passing a prompt and a domain chosen from policies and preferences, along with the
 * screen's code challenge values. Every read-only property is derived from the current screen, so
 * one change notification refreshes all of them.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using EvteTo.Elbelix.Client;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class OAuthCodeViewModel : BindableBase, INavigationAware
{
    private readonly IApplication app;
    private readonly IEventAggregator eventAggregator;
    private readonly IAuthenticationEndpointService authenticationEndpointService;
    private readonly IGroupPolicies groupPolicies;
    private DelegateCommand cancelCommand;
    private DelegateCommand loginCommand;
    private DelegateCommand continueCommand;
    private IAuthenticationScreen screen;
    private ILogger logger;

    public string ServerUrl => screen?.Server.Uri.ToString();
    public string Error => screen?.Error;
    public bool IsHideServerInfo => screen?.Server.IsHideServerInfo ?? false;
    public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;
    public string SignedInUser => screen?.Server.SignedInUPN;
    public DelegateCommand CancelCommand =>
        cancelCommand ?? (cancelCommand = new DelegateCommand(delegate {
            screen?.Server.CancelLogin(screen?.IsReAuthentication);
        }));
    public DelegateCommand LoginCommand =>
        loginCommand ?? (loginCommand = new DelegateCommand(Login));
    public DelegateCommand ContinueCommand =>
        continueCommand ?? (continueCommand = new DelegateCommand(Continue));
    /// <summary>
    /// True only when private mode is not forced, the server has a signed-in UPN, and the server is
    /// not in auto-login mode.
    /// </summary>
    public bool CanContinue =>
        !(groupPolicies.ForcePrivateMode ?? false) &&
        !string.IsNullOrEmpty(screen?.Server.SignedInUPN) &&
        !CanAutoLogin;

    /// <summary>
    /// A null screen counts as no auto-login.
    /// </summary>
    bool CanAutoLogin => screen?.Server.IsWS1Access ?? false;

    void Login()
    {
        if (screen == null) {
            return;
        }
        // The prompt stays null unless a case below applies. Forced private mode without
        // auto-login gives "login". Failing that, a signed-in user who can continue gives
        // "select_account".
        string prompt = null;
        if ((groupPolicies.ForcePrivateMode ?? false) && !CanAutoLogin) {
            prompt = "login";
        }
        else if (CanContinue) {
            prompt = "select_account";
        }
        // A group-policy domain wins over the server's parametric preference. Only a non-blank
        // domain from one of those is flagged as machine-provided. A blank result falls back to
        // the last domain used, with the flag left false.
        string domain = groupPolicies?.DomainName ?? screen.Server.ParametricPreference?.DomainName;
        bool isMachineProvidedDomainName = false;
        if (string.IsNullOrWhiteSpace(domain)) {
            domain = screen.Server.ServerPreference.LastDomain;
        }
        else {
            isMachineProvidedDomainName = true;
        }
        // The OTA is passed as a plain string, and the code challenge and its method come from
        // screen values set by whoever built the screen.
        authenticationEndpointService.Authenticate(screen.Server, domain, prompt, null, isMachineProvidedDomainName, screen?.Server.ParametricPreference?.Ota?.ToPlainString(), screen?.GetValue<string>("@codeChallenge"), screen?.GetValue<string>("@codeChallengeMethod"));

        // Explicitly clear OTA to which its allocation may be caused during browsing /login having "external_idp_ota" query parameter. 
        // The reason it cannot be cleared after final authentication as the usage of OTA can happen only once in between redirecting
        // to the external provider and redirecting back to elbelix login url.
        if (screen?.Server.ParametricPreference?.Ota != null)
        {
            screen?.Server.ParametricPreference?.ClearSensitiveInfo();
            logger.For().Debug("Ota value is cleared after invoking authentication end point.");
        }
    }

    void Continue()
    {
        if (screen == null) return;
        // The client is shown and the connecting event is published before ContinueAuthentication
        // runs, so listeners already see the connecting state.
        eventAggregator.GetEvent<ClientShowEvent>().Publish();
        eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
        screen.Server.ContinueAuthentication();
    }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        // The instance is reused only for a screen named "OAuthCode"; for any other screen the
        // region uses a different view instance.
        return navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen")?.Name == "OAuthCode";
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
        // An empty property name tells WPF bindings that every property changed, so all
        // screen-derived values refresh together.
        RaisePropertyChanged(string.Empty);
        // For example, with a signed-in UPN, no forced private mode and a stored refresh token,
        // the code continues silently. Missing any one of these sends it straight to Login.
        if (CanContinue && screen?.Server.ParametricPreference?.RefreshToken != null) Continue();
        else Login();
    }

    public OAuthCodeViewModel(IApplication app, IEventAggregator eventAggregator,
        IAuthenticationEndpointService authenticationEndpointService, IGroupPolicies groupPolicies)
    {
        this.app = app;
        this.eventAggregator = eventAggregator;
        this.authenticationEndpointService = authenticationEndpointService;
        this.groupPolicies = groupPolicies;
        this.logger = app.GetLogger<OAuthCodeViewModel>();
    }
}
