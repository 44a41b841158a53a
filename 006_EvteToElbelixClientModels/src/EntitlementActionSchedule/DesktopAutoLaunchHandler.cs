/*
 * Launch handler that auto-connects to a desktop entitlement flagged for auto-connect, unless a
 * parametric preference already names an entitlement. Prepare stores an EntitlementLaunchRequest
 * in launchRequest. Handle runs that request once against the server, clears it and marks the
 * handler done. When nothing was prepared, Handle only marks the handler done and returns false,
 * so the scheduler moves on to its next launch handler.
 */
using System.Linq;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public class DesktopAutoLaunchHandler : EnforcedLaunchHandler
{
    private IEntitlementAction? launchRequest;

    public DesktopAutoLaunchHandler(ILogger logger, IServer server, IServerService serverService) :
        base(logger, server, serverService)
    {
    }

    protected override void Prepare()
    {
        // A non-empty parametric entitlement takes precedence, so no desktop launch is prepared
        // and any earlier request is dropped.
        if (!string.IsNullOrEmpty(server.ParametricPreference?.Entitlement))
        {
            logger.For().Debug("Auto connect to desktop is suppressed due to entitlement {entitlement} specified.", server.ParametricPreference?.Entitlement);
            launchRequest = null;
            return;
        }
        // Only the first entitlement that is both a desktop and auto-connect is used. With no
        // match, launchRequest is left unchanged.
        var autoConnectDesktop = server.GetEntitlements().Where(item => item.IsDesktop && item.IsAutoConnect).FirstOrDefault();
        if (autoConnectDesktop != null)
        {
            logger.For().Debug("Auto connect to desktop requested " + autoConnectDesktop.Name + "!");
            launchRequest = new EntitlementLaunchRequest(serverService) { Entitlement = autoConnectDesktop.Name };
        }
    }

    protected override bool Handle()
    {
        if (launchRequest == null)
        {
            IsDone = true;
            return false;
        }
        logger.LogDebug("DesktopAutoLaunchHandler Handle launch for " + launchRequest.Entitlement + "!");
        launchRequest.Execute(server);
        // The request is cleared after one run, so a later Execute cannot launch it again.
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
