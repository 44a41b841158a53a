/*
 * Backs the "authenticating" screen for one server and endpoint taken from the navigation
 * parameters. While the screen is shown, a hook on ServerGeneralErrorEvent turns errors from that
 * server into authentication failures. The hook is registered in OnNavigatedTo and disposed in
 * OnNavigatedFrom, so navigating to the screen must happen before leaving it.
 */
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class AuthenticatingViewModel : BindableBase, INavigationAware
{
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    private readonly IAuthenticationEndpointService authenticationEndpointService;
    private DelegateCommand cancelCommand;
    private IServer server;
    private IAuthenticationEndpoint endpoint;
    private IEventHookToken generalErrorToken;
    public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
    {
        // Cancels the endpoint's authentication first, then tells the server it was cancelled and
        // disconnects it; both server calls are skipped when no server was passed.
        authenticationEndpointService.CancelAuthentication(endpoint);
        server?.AuthenticationCanceled();
        server?.Disconnect(false);
    }));

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
        generalErrorToken.Dispose();
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        server = navigationContext.Parameters.GetValue<IServer>("server");
        endpoint = navigationContext.Parameters.GetValue<IAuthenticationEndpoint>("endpoint");

        generalErrorToken = eventAggregator.GetEvent<ServerGeneralErrorEvent>().RegisterHook((args) =>
        {
            // Errors from any other server are left alone, and the hook returns false for them.
            if (server != args.Server) {
                return false;
            }
            serverService.AuthenticationFailed(server, args.Message);
            return true;
        });
    }

    public AuthenticatingViewModel(IEventAggregator eventAggregator, IServerService serverService, IAuthenticationEndpointService authenticationEndpointService)
    {
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
        this.authenticationEndpointService = authenticationEndpointService;
    }
}
