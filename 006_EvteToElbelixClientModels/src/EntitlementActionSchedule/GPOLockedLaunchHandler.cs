/*
 * Launch handler for a desktop named by group policy. When DesktopName is set, Prepare switches
 * the server service into enforced background mode and builds a launch request for that desktop.
 * Handle runs the request once, clears it and marks the handler done. Handle returns true only
 * when it launched, and that makes the scheduler cancel all other launch handlers.
 */
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Models.Requests;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public class GPOLockedLaunchHandler : EnforcedLaunchHandler
{
    private readonly IGroupPolicies groupPolicies;
    IEntitlementAction? launchRequest;

    public GPOLockedLaunchHandler(ILogger logger, IServer server, IServerService serverService, IGroupPolicies groupPolicies) :
        base(logger, server, serverService)
    {
        this.groupPolicies = groupPolicies;
    }

    protected override void Prepare()
    {
        if (groupPolicies.DesktopName != null)
        {
            // Both flags are set whenever Prepare sees a policy desktop, even if Cancel later
            // drops the request.
            serverService.IsBackgroundEnforced = true;
            serverService.IsBackground = true;
            logger.LogDebug("GPOLockedLaunchHandler Request launch for " + groupPolicies.DesktopName + "!");
            launchRequest = new EntitlementLaunchRequest(serverService) { Entitlement = groupPolicies.DesktopName };
        }
    }

    protected override bool Handle()
    {
        // Process the pre-setting app.
        if (launchRequest == null)
        {
            logger.LogDebug("GPOLockedLaunchHandler No Action required!");
            // With no policy desktop the handler is marked done, so the scheduler frees it after
            // its first Process.
            IsDone = true;
            return false;
        }
        logger.LogDebug("GPOLockedLaunchHandler Handle launch for " + launchRequest.Entitlement + "!");
        launchRequest.Execute(server);
        launchRequest = null;
        IsDone = true;
        return true;
    }

    public override void Cancel(bool isReAuthentication = false)
    {
        base.Cancel();
        launchRequest = null;
    }
}
