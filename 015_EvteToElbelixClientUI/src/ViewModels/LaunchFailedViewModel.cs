/*
 * Backs the screen shown when a launch fails. Navigation asks for the client to be shown, takes
 * the error message and server from the parameters, and logs the failure with the server's Uri.
 * Cancel stops the server's entitlement actions and its launch connection, allowing the client to
 * exit. Retry asks the server to launch again. Retry is offered only when the current server is
 * not in Ws1 mode, and a missing current server allows it.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.InterProcess;
using EvteTo.Elbelix.Client.Remote;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class LaunchFailedViewModel : BindableBase, INavigationAware
{
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    private readonly ILogger logger;
    private DelegateCommand cancelCommand;
    private DelegateCommand retryCommand;
    private string error;
    private IServer server;
    private readonly IGroupPolicies groupPolicies;

    public string Error
    {
        get => error;
        set => SetProperty(ref error, value);
    }

    /// <summary>
    /// True unless the current server reports IsWs1Mode as exactly true.
    /// </summary>
    public bool CanTryAgain => serverService.Current?.IsWs1Mode != true;

    public string ErrorFooterText => groupPolicies.ErrorFooterText;

    public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
        {
            server?.CancelEntitlementActions();
            // Passing canExitClient true lets the server close the client as part of cancelling.
            server?.CancelLaunchItemConnect(canExitClient: true);
        }));

    public DelegateCommand RetryCommand => retryCommand ?? (retryCommand = new DelegateCommand(() =>
        {
            server.RetryLaunch();
        }));

    public bool IsNavigationTarget(NavigationContext navigationContext) => true;

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        eventAggregator.GetEvent<ClientShowEvent>().Publish();

        // The parameter keys are "message" and "server".
        Error = navigationContext.Parameters.GetValue<string>("message");
        server = navigationContext.Parameters.GetValue<IServer>(nameof(server));

        logger.LogInformation($"Launch entitlement from {server.Uri} failed: {Error}");
    }

    public LaunchFailedViewModel(IEventAggregator eventAggregator, IServerService serverService, ILogger logger, IGroupPolicies groupPolicies)
    {
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
        this.logger = logger;
        this.groupPolicies = groupPolicies;
    }
}
