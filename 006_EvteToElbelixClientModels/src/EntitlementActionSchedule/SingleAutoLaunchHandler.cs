namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule
{
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Models.Requests;

    /// <summary>
    /// Used to automatically launch a single entitlement if SingleAutoConnect is enabled.
    /// </summary>
    public class SingleAutoLaunchHandler : EnforcedLaunchHandler
    {
        /// <summary>
        /// Holds at most one pending launch; null means there is nothing to auto-launch.
        /// </summary>
        private IEntitlementAction launchRequest;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleAutoLaunchHandler"/> class.
        /// </summary>
        public SingleAutoLaunchHandler(ILogger logger, IServer server, IServerService serverService)
            : base(logger, server, serverService)
        {
        }

        /// <summary>
        /// For the case where SingleAutoConnect is enabled.
        /// If the server's entitlement is a single resource, start a launch request.
        /// </summary>
        protected override void Prepare()
        {
            if (!this.server.SingleAutoConnectEnabled)
            {
                logger.LogDebug("SingleAutoLaunchHandler SingleAutoConnect is not enabled.");
                return;
            }

            // An existing request is not rebuilt, so repeated Prepare calls never queue a second
            // launch.
            if (this.launchRequest is null)
            {
                // Application sessions are excluded, so a server with one desktop plus any
                // application sessions still counts as single.
                var entitlements = this.server.GetEntitlements().Where(item => item.IsApplicationSession is false).ToList();
                // Exactly one resource is required; zero or two or more leave the request null and
                // Handle finishes without launching.
                if (entitlements?.Count == 1)
                {
                    var entitlement = entitlements[0].Name;
                    logger.LogDebug($"SingleAutoLaunchHandler Request launch for '{entitlement}'.");
                    this.launchRequest = new EntitlementLaunchRequest(this.serverService)
                    {
                        Entitlement = entitlement,
                        ParametricPreference = this.server.ParametricPreference,
                    };
                }
            }
        }

        /// <summary>
        /// Executes the launch request.
        /// </summary>
        protected override bool Handle()
        {
            if (this.launchRequest is null)
            {
                // Marked done even with nothing to launch, so this handler runs at most once per
                // schedule.
                IsDone = true;
                return false;
            }

            logger.LogDebug($"SingleAutoLaunchHandler Handle launch for '{this.launchRequest.Entitlement}'.");
            // The Execute result is ignored, as in the other auto-launch handlers.
            this.launchRequest.Execute(this.server);
            this.launchRequest = null;
            IsDone = true;

            return true;
        }

        /// <summary>
        /// Cancels the action.
        /// </summary>
        public override void Cancel(bool isReAuthentication = false)
        {
            base.Cancel(false);
            this.launchRequest = null;
        }
    }
}
