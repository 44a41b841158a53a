/*
 * Turns parsed link options into an entitlement action and routes it to the server service. Handle
 * first validates the server URL, then builds the action; the group policy DesktopName takes
 * precedence over the option's entitlement. With a valid URL, the action rides along on a connect
 * request for the resolved server; without one, the action is dispatched directly. Building the
 * action can change the options it receives, so later steps see cleared file paths or a removed
 * ElbelixId.
 */
using System;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.Parametric.Requests;

namespace EvteTo.Elbelix.Client.Parametric.Handlers;

internal class EntitlementActionHandler : ParametricHandler<ParametricPreference>
{
    private readonly IServerService serverService;
    private readonly IGroupPolicies groupPolicies;
    private readonly IEventAggregator eventAggregator;
    private readonly ILogger logger;

    public EntitlementActionHandler(IApplication app,
        IServerService serverService,
        IEventAggregator eventAggregator)
    {
        this.groupPolicies = app.Policies;
        this.serverService = serverService;
        this.eventAggregator = eventAggregator;
        this.logger = app.GetLogger<EntitlementActionHandler>();
    }

    private protected override ExitCode? Handle(ParametricPreference? options)
    {
        var exitCode = BuildServerUri(options, out Uri? uri);
        if (exitCode != null)
        {
            return exitCode;
        }

        IEntitlementAction? action = CreateEntitlementAction(options);
        if (action != null)
        {
            // A launch at startup marks the server service as background. An unlock is refused
            // with IllegalOperation when the current server is absent or not logged in, and this
            // check runs before any connect is requested.
            if (options.IsStartup && action is EntitlementLaunchRequest)
            {
                serverService.IsBackground = true;
            }

            if (action is EntitlementUnlockRequest unlockReq && serverService.Current?.IsLoggedIn != true)
            {
                logger.LogError("Illegal operation to unlock entitlement while server is logged out.");
                return ExitCode.IllegalOperation;
            }

            // For URI-sourced options, an auth status request is issued ahead of the connect
            // request or the direct action.
            if (options.ParametricType == ParametricType.URI)
            {
                serverService.RequestEntitlementAction(new GetAuthStatusRequest());
            }
        }

        if (uri != null)
        {
            var server = this.serverService.Resolve(uri);
            // The copy is taken after CreateEntitlementAction, so it carries the same cleared
            // FilePaths and null ElbelixId as the options the action holds.
            this.serverService.RequestConnect(new ServerConnectRequest(server, serverService)
            {
                EntitlementAction = action,
                ParametricPreference = options.Copy()
            });
        }
        else if (action != null)
        {
            this.serverService.RequestEntitlementAction(action);
        }

        return null;
    }

    /// <summary>
    /// Returns null when neither policy nor options supply an entitlement name, and also when the
    /// name is only whitespace. Action names are matched with CompareNoCase; any value other than
    /// browse, reset, restart, logoff or unlock yields a launch request.
    /// </summary>
    private IEntitlementAction? CreateEntitlementAction(ParametricPreference? options)
    {
        string? entitlement = groupPolicies.DesktopName;
        if (string.IsNullOrEmpty(entitlement))
        {
            entitlement = options.Entitlement;
        }
        if (string.IsNullOrWhiteSpace(entitlement))
        {
            return null;
        }

        if (options.FilePaths != null && (groupPolicies.DisableSharing == true || groupPolicies.DisableFileRedirection == true))
        {
            options.FilePaths.Clear();
            logger.For().Warn("File Redirection is disabled, due to setting or due to Sharing is disabled, ignore filePath in URI");
        }

        if (options.Action.CompareNoCase("browse") == 0) return new EntitlementBrowseRequest(serverService, eventAggregator) { Entitlement = entitlement };
        if (options.Action.CompareNoCase("reset") == 0) return new EntitlementResetRequest(eventAggregator, logger) { Entitlement = entitlement };
        if (options.Action.CompareNoCase("restart") == 0) return new EntitlementRestartRequest(eventAggregator) { Entitlement = entitlement };
        if (options.Action.CompareNoCase("logoff") == 0) return new EntitlementLogOffRequest(eventAggregator) { Entitlement = entitlement };
        // Unlock clears ElbelixId on the options it keeps.
        if (options.Action.CompareNoCase("unlock") == 0) { options.ElbelixId = null; return new EntitlementUnlockRequest() { Entitlement = entitlement, ParametricPreference = options }; }

        logger.For().Debug("Create Launch request for {Entitlement}", entitlement);
        return new EntitlementLaunchRequest(serverService)
        {
            Entitlement = entitlement,
            ParametricPreference = options,
            CanHandleMultiVMs = !groupPolicies.IsFeatureDisabled(Features.CmdLineHandlingMultiVMS)
        };
    }

    /// <summary>
    /// A null ServerURL is not an error and leaves serverUri null. A non-empty URL that
    /// BuildHttpsUri rejects is written to the console and returns InvalidArguments.
    /// </summary>
    protected ExitCode? BuildServerUri(ParametricPreference options, out Uri? serverUri)
    {
        serverUri = options.ServerURL?.BuildHttpsUri();
        if (serverUri == null && !string.IsNullOrEmpty(options.ServerURL))
        {
            Console.WriteLine("Invalid ServerURL: " + options.ServerURL);
            logger.For().Debug("Invalid ServerURL: {ServerURL}", options.ServerURL);
            return ExitCode.InvalidArguments;
        }

        return null;
    }
}
