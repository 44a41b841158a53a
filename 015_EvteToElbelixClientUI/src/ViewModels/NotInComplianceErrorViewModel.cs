/*
 * Shows a compliance-check error for a server reached by region navigation. OnNavigatedTo reads
 * the "message" and "server" parameters, keeps them and logs them. The cancel command then reports
 * that same server to the server service as logged out. The footer text is read straight from
 * group policies each time it is bound.
 */
using System;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class NotInComplianceErrorViewModel : BindableBase, INavigationAware
{
    private readonly IServerService serverService;
    private readonly ILogger logger;
    private readonly IGroupPolicies groupPolicies;
    private DelegateCommand cancelCommand;
    private string error;
    private IServer server;

    /// <summary>
    /// 显示哪个身份验证错误消息？
    /// </summary>
    public string Error
    {
        get
        {
            return error;
        }
        set
        {
            SetProperty(ref error, value);
        }
    }

    public string ErrorFooterText => groupPolicies.ErrorFooterText;

    public DelegateCommand CancelCommand =>
        cancelCommand ?? (cancelCommand = new DelegateCommand(delegate {
            // Uses the server stored by the latest OnNavigatedTo; before any navigation this field
            // is still null.
            serverService.LoggedOut(server);
        }));

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        // Returning true reuses one instance for every navigation to this view, so each visit
        // overwrites Error and server.
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        Error = navigationContext.Parameters.GetValue<string>("message");
        server = navigationContext.Parameters.GetValue<IServer>("server");
        // server.Uri is dereferenced here, so navigation has to pass a non-null "server"
        // parameter.
        logger.LogInformation($"Compliance check error from {server.Uri}: {Error}");
    }

    public NotInComplianceErrorViewModel(IServerService serverService, ILogger logger, IGroupPolicies groupPolicies)
    {
        this.serverService = serverService;
        this.logger = logger;
        this.groupPolicies = groupPolicies;
    }
}
