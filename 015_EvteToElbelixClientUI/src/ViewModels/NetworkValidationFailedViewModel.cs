/*
 * Backs the screen shown when network validation fails. Navigation asks for the client to be
 * shown, takes the error message and server from the parameters, and logs it as a conditional
 * access failure with the server's Uri. Cancel passes the stored server to LoggedOut on the server
 * service. The footer text comes straight from group policy.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class NetworkValidationFailedViewModel : BindableBase, INavigationAware
{
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    private readonly ILogger logger;
    private DelegateCommand cancelCommand;
    private string error;
    private IServer server;
    private readonly IGroupPolicies groupPolicies;

    public string Error
    {
        get => error;
        set => SetProperty(ref error, value);
    }

    public string ErrorFooterText => groupPolicies.ErrorFooterText;

    public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
    {
        // Uses the server stored by the last navigation.
        serverService.LoggedOut(server);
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

        logger.LogInformation($"Conditional Access from {server.Uri} failed: {Error}");
    }

    public NetworkValidationFailedViewModel(IEventAggregator eventAggregator, IServerService serverService, ILogger logger, IGroupPolicies groupPolicies)
    {
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
        this.logger = logger;
        this.groupPolicies = groupPolicies;
    }
}
