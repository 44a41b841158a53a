/*
 * Base for the launch handlers the scheduler runs. Execute always calls Prepare before Handle and
 * returns Handle's result, which the scheduler reads as whether the handler acted. IsDone tells
 * the scheduler it may drop the handler, and the base Cancel sets it.
 */
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public abstract class EnforcedLaunchHandler
{
    protected readonly ILogger logger;
    protected readonly IServer server;
    protected readonly IServerService serverService;

    public EnforcedLaunchHandler(ILogger logger, IServer server, IServerService serverService)
    {
        this.logger = logger;
        this.server = server;
        this.serverService = serverService;
    }

    public bool IsDone { set; get; }

    public bool Execute()
    {
        Prepare();
        return Handle();
    }

    public virtual void Cancel(bool isReAuthentication = false)
    {
        IsDone = true;
    }

    protected abstract void Prepare();

    protected abstract bool Handle();
}
