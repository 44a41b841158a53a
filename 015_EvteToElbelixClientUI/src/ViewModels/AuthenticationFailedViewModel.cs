/*
 * Shows why authentication with a server failed. The server and the error text come from the
 * navigation parameters and the failure is logged; the cancel command only disconnects that
 * server. The footer text comes from group policy.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class AuthenticationFailedViewModel : BindableBase, INavigationAware
{
    private readonly ILogger logger;
    private readonly IGroupPolicies groupPolicies;
    private DelegateCommand cancelCommand;
    private string error;
    private IServer server;

    public string Error
    {
        get => error;
        set => SetProperty(ref error, value);
    }

    public string ErrorFooterText => groupPolicies.ErrorFooterText;

    public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
    {
        server?.Disconnect(false);
    }));

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        server = navigationContext.Parameters.GetValue<IServer>("server");
        Error = navigationContext.Parameters.GetValue<string>("error");

        // Assumes a non-null "server" parameter, because its Uri is read here.
        logger.LogInformation($"Authenticate with server {server.Uri} failed: {Error}");
    }

    public AuthenticationFailedViewModel(ILogger logger, IGroupPolicies groupPolicies)
    {
        this.logger = logger;
        this.groupPolicies = groupPolicies;
    }
}
