/*
 * Collects the next tokencode that a SecurID prompt asks for and submits it to the screen's
 * server. Each navigation stores the new screen, drops any earlier token and refreshes the
 * screen-derived properties. The NextToken setter re-checks LoginCommand, so login can run only
 * with a non-empty token. Login publishes ServerConnectingEvent, submits the token, then wipes it
 * and drops the reference.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Security;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class SecurIdNextTokencodeAuthViewModel : BindableBase, INavigationAware
{
    private readonly IRegionManager regionManager;
    private readonly IEventAggregator eventAggregator;
    private DelegateCommand cancelCommand;
    private DelegateCommand loginCommand;
    private IAuthenticationScreen screen;
    private SecureString nextToken;

    public string ServerUrl => screen?.Server.Uri.ToString();

    public string AuthHeader => screen?.GetValue<string>("@authHeader");

    /// <summary>
    /// Comparing with true turns a null screen or a null server into false.
    /// </summary>
    public bool IsHideServerInfo => screen?.Server?.IsHideServerInfo == true;

    public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

    public SecureString NextToken
    {
        get
        {
            return nextToken;
        }
        set
        {
            SetProperty(ref nextToken, value);
            // Keeps the login button's enabled state in step with what has been typed.
            LoginCommand.RaiseCanExecuteChanged();
        }
    }

    public DelegateCommand CancelCommand =>
        cancelCommand ?? (cancelCommand = new DelegateCommand(delegate {
            screen.Server.CancelLogin(screen.IsReAuthentication);
        }));

    public DelegateCommand LoginCommand =>
        loginCommand ?? (loginCommand = new DelegateCommand(Login, CanLogin));

    private bool CanLogin()
    {
        return NextToken?.Length > 0;
    }

    private void Login()
    {
        if (screen != null) {
            eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
            screen.Server.SubmitSecurIdNextTokencode(NextToken);
        }
        // Clear wipes the SecureString contents before the reference is lost. Setting null
        // afterwards also re-runs CanLogin, which disables login until a new token is entered.
        NextToken?.Clear();
        NextToken = null;
}

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
        // The instance is reused for every navigation, so a token left from an earlier prompt is
        // discarded here.
        NextToken = null;
        RaisePropertyChanged(nameof(AuthHeader));
        RaisePropertyChanged(nameof(ServerUrl));
        RaisePropertyChanged(nameof(IsHideServerInfo));
        RaisePropertyChanged(nameof(ServerTrustState));
    }

    public SecurIdNextTokencodeAuthViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
    {
        this.regionManager = regionManager;
        this.eventAggregator = eventAggregator;
    }
}
