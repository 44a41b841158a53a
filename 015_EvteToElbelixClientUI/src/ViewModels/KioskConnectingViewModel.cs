/*
 * Backs the kiosk connecting screen. On navigation it stores the server from the parameters, asks
 * for the client to be shown, and hooks general server errors. The hook claims an error only when
 * it comes from that same server instance. It then reports it through ConnectionFailed and returns
 * true. Errors from other servers return false and are left alone. The hook token is disposed when
 * the view is left.
 */
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class KioskConnectingViewModel : BindableBase, INavigationAware
{
    private readonly IApplication app;
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    private IServer server;
    private IEventHookToken generalErrorToken;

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
        server = navigationContext.Parameters.GetValue<IServer>(nameof(server));

        eventAggregator.GetEvent<ClientShowEvent>().Publish();

        generalErrorToken = eventAggregator.GetEvent<ServerGeneralErrorEvent>().RegisterHook(args =>
        {
            // Errors are matched by reference equality with the stored server.
            if (Object.ReferenceEquals(server, args.Server) == false)
            {
                return false;
            }

            serverService.ConnectionFailed(server, args.Message);
            return true;
        });
    }

    public KioskConnectingViewModel(IApplication app, IEventAggregator eventAggregator, IServerService serverService)
    {
        this.app = app;
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
    }
}
