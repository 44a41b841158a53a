/*
 * Launch handler that asks the server's application resumption monitor to reconnect to an app
 * session. Prepare does nothing, and Handle reports success only when that reconnect call returns
 * true.
 */
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public class AutoResumptionLaunchHandler : EnforcedLaunchHandler
{
    public AutoResumptionLaunchHandler(ILogger logger, IServer server, IServerService serverService)
        : base(logger, server, serverService)
    {
    }

    protected override void Prepare()
    {
    }

    protected override bool Handle()
    {
        var result = server?.ApplicationResumptionMonitor?.ReconnectToAppSession();
        // A null server or a null monitor gives a null result, which counts as not handled.
        return result == true;
    }

    public override void Cancel(bool isReAuthentication = false)
    {
        base.Cancel();
    }
}
