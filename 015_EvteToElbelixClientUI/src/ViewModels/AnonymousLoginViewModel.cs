/*
 * Drives the anonymous-login screen of an authentication flow. OnNavigatedTo reads the screen
 * object from the navigation parameters and builds the account list. It then chooses which account
 * to select from the policy account, the last used user, the default account or the first entry.
 * Depending on that choice it either shows an error, waits for the user, or logs in at once. Login
 * writes the prompt preference and the last user back into the server's preferences, so the next
 * visit can skip the prompt.
 */
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class AnonymousLoginViewModel : BindableBase, INavigationAware
{
    private readonly IEventAggregator eventAggregator;
    private readonly IGroupPolicies groupPolicies;
    private IStringLocalizer localizer;
    private DelegateCommand loginCommand;
    private DelegateCommand cancelCommand;
    private IAuthenticationScreen screen;
    private string account;
    private string defaultAccount;
    private IList<string> accounts;
    private UserNameViewModel selectedAccount;
    private IList<UserNameViewModel> anonymousAccounts;
    private string error;
    private bool isErrorFooterVisible;
    private bool alwaysUseThisAccount;

    public string ServerUrl => screen?.Server.Uri.ToString();
    public bool IsHideServerInfo => screen?.Server?.IsHideServerInfo == true;
    /// <summary>
    /// Reports Trusted when no screen has been set yet.
    /// </summary>
    public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

    public string Error
    {
        get => error;
        set
        {
            // The footer is shown only when both a policy footer text and an error are present;
            // visibility is computed before the error is stored.
            IsErrorFooterVisible = !string.IsNullOrEmpty(ErrorFooterText) && !string.IsNullOrEmpty(value);
            SetProperty(ref error, value);
        }
    }

    public string ErrorFooterText => groupPolicies.ErrorFooterText;

    public bool IsErrorFooterVisible
    {
        get => isErrorFooterVisible;
        set => SetProperty(ref isErrorFooterVisible, value);
    }

    public UserNameViewModel SelectedAccount
    {
        get => selectedAccount;
        set => SetProperty(ref selectedAccount, value);
    }

    public IList<UserNameViewModel> AnonymousAccounts => anonymousAccounts;

    public bool AlwaysUseThisAccount
    {
        get => alwaysUseThisAccount;
        set => SetProperty(ref alwaysUseThisAccount, value);
    }

    public string LastAnonymousUser
    {
        get => screen?.Server.ServerPreference.LastAnonymousUser;
        set
        {
            if (screen != null) {
                screen.Server.ServerPreference.LastAnonymousUser = value;
            }
        }
    }

    public DelegateCommand LoginCommand => loginCommand ?? (loginCommand = new DelegateCommand(Login));

    public DelegateCommand CancelCommand => cancelCommand ??
                                            (cancelCommand = new DelegateCommand(() =>
                                            {
                                                screen.Server.CancelLogin(screen.IsReAuthentication);
                                            }));

    private void Login()
    {
        if (screen != null) {
            // Ticking "always use" stores AnonymousPrompt as false, which OnNavigatedTo reads back
            // into AlwaysUseThisAccount.
            screen.Server.ServerPreference.AnonymousPrompt = !alwaysUseThisAccount;
            eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
            screen.Server.SubmitAnonymousLogin(SelectedAccount.UserName);
            // Saved after submission, so on the next visit this user is preselected.
            LastAnonymousUser = SelectedAccount.UserName;
        }
    }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    private void CreateAnonymousAccounts()
    {
        anonymousAccounts = new List<UserNameViewModel>();
        foreach (var account in accounts) {
            // An entry is marked as default only on an exact, case-sensitive match with
            // defaultAccount.
            anonymousAccounts.Add(new UserNameViewModel(account, account.Equals(defaultAccount), localizer));
        }
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
        // Assigned through the Error setter so footer visibility is updated as well.
        Error = screen.Error;

        IParametricPreference parametricPreference = screen.Server?.ParametricPreference;

        // The box is ticked only when the stored preference explicitly says not to prompt.
        AlwaysUseThisAccount = screen?.Server.ServerPreference.AnonymousPrompt == false;

        RaisePropertyChanged("ServerUrl");
        RaisePropertyChanged("IsHideServerInfo");
        RaisePropertyChanged("ServerTrustState");
        RaisePropertyChanged("Error");

        accounts = screen.GetValue<IList<string>>("@anonymousAccounts");
        defaultAccount = screen.GetValue<string>("@anonymousDefaultAccount");
        // The account list must hold at least one entry, because First is the last fallback here
        // and again when the selection is made.
        account = LastAnonymousUser ?? defaultAccount ?? accounts.First();

        string unauthenticatedAccount;
        // A group-policy account takes precedence over the server's parametric preference. It wins
        // over the last or default user only if it appears in the list. Example: accounts guest
        // and kiosk, default guest, policy kiosk gives kiosk and an immediate login.
        if (!string.IsNullOrEmpty(groupPolicies.UnauthenticatedAccessAccount))
        {
            unauthenticatedAccount = groupPolicies.UnauthenticatedAccessAccount;
        }
        else
        {
            unauthenticatedAccount = parametricPreference?.UnauthenticatedAccessAccount;
        }
        bool isUnauthenticatedAccount = !string.IsNullOrEmpty(unauthenticatedAccount) && accounts.Contains(unauthenticatedAccount);
        if (isUnauthenticatedAccount) {
            account = unauthenticatedAccount;
        }

        CreateAnonymousAccounts();
        // Falls back to the first entry when no entry matches under CompareNoCase.
        SelectedAccount = anonymousAccounts.FirstOrDefault(item => item.UserName!.CompareNoCase(account) == 0) ?? anonymousAccounts.First();
        RaisePropertyChanged("AnonymousAccounts");

        // A configured account that is not in the list produces an error and suppresses automatic
        // login.
        if (unauthenticatedAccount != null && !accounts.Contains(unauthenticatedAccount)) {
            Error = string.Format(Resources.UnauthenticateddAccountNotFound_Format, unauthenticatedAccount);
        }
        else if ((LastAnonymousUser != null && AlwaysUseThisAccount) || isUnauthenticatedAccount || accounts.Count == 1) {
            // Publish the event first and then call SubmitAnonymousLogin
            Login();
        }
    }

    public AnonymousLoginViewModel(IEventAggregator eventAggregator, IGroupPolicies groupPolicies, IStringLocalizer localizer)
    {
        this.eventAggregator = eventAggregator;
        this.groupPolicies = groupPolicies;
        this.localizer = localizer;
    }
}

internal class AddServerItem : BindableBase
{
    public string Name => Resources.AddServer_Button;
}
