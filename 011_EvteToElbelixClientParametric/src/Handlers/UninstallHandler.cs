using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    /// <summary>
    /// Uninstalls and ends the run with OK when the option is set.
    /// </summary>
    internal class UninstallHandler : ParametricHandler<ParametricPreference>
    {
        private IServerService serverService;

        public UninstallHandler(IServerService serverService)
        {
            this.serverService = serverService;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options.Uninstall != true)
            {
                return null;
            }

            serverService.Uninstall();

            return ExitCode.OK;
        }
    }
}
