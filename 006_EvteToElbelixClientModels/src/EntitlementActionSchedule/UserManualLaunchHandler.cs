namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule
{
    using System.Collections.Concurrent;
    using Microsoft.Extensions.Logging;
    using Prism.Events;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Contracts.Preferences;
    using EvteTo.Elbelix.Client.Events;

    /// <summary>
    /// Used to launch entitlement through UI.
    /// </summary>
    public class UserManualLaunchHandler : EnforcedLaunchHandler
    {
        private readonly IGroupPolicies groupPolicies;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Concurrent because the UI can request launches on other threads while Handle dequeues.
        /// </summary>
        private ConcurrentQueue<IEntitlementAction> entitlementActions = new ConcurrentQueue<IEntitlementAction>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UserManualLaunchHandler"/> class.
        /// </summary>
        public UserManualLaunchHandler(ILogger logger, IServer server, IServerService serverService, IGroupPolicies groupPolicies, IEventAggregator eventAggregator)
            : base(logger, server, serverService)
        {
            this.groupPolicies = groupPolicies;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// No action in this handle type.
        /// </summary>
        protected override void Prepare()
        {
        }

        /// <summary>
        /// Launches entitlement if it's requested (called by RequestLaunch previously).
        /// </summary>
        /// <returns>True if able to launch</returns>
        protected override bool Handle()
        {
            logger.LogDebug("UserManualLaunchHandler.Handle");

            // One request per Handle call; remaining requests wait for later passes.
            if (this.entitlementActions.TryDequeue(out var launchRequest))
            {
                // Nameless requests are consumed and discarded, reported as not launched.
                if (string.IsNullOrEmpty(launchRequest.Entitlement))
                {
                    return false;
                }

                logger.LogDebug($"UserManualLaunchHandler Handle launch for '{launchRequest.Entitlement}'");

                // A failed execution still returns true since the request was used; the not-found
                // event informs the user.
                if (!launchRequest.Execute(this.server))
                {
                    this.eventAggregator.GetEvent<EntitlementNotFoundEvent>().Publish();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels the action.
        /// </summary>
        public override void Cancel(bool isReAuthentication = false)
        {
            // Unlike the parametric handler, every pending user request is discarded on any
            // cancel, including re-authentication.
            base.Cancel(false);
            this.entitlementActions.Clear();
        }

        /// <summary>
        /// Request to launch the given entitlement.
        /// </summary>
        internal void RequestLaunch(IEntitlementAction request)
        {
            // A group policy locked desktop name rejects all manual launches outright.
            if (this.groupPolicies.DesktopName != null)
            {
                logger.LogDebug("UserManualLaunchHandler denies any launch request because GPO has locked desktop '{DesktopName}'.", this.groupPolicies.DesktopName);
                return;
            }

            logger.LogDebug("UserManualLaunchHandler Request launch for '{Entitlement}'", request.Entitlement);

            this.entitlementActions.Enqueue(request);
        }
    }
}
