namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule
{
    using System.Collections.Concurrent;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using Prism.Events;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Contracts.Preferences;
    using EvteTo.Elbelix.Client.Events;
    using EvteTo.Elbelix.Client.Models.Requests;

    /// <summary>
    /// Used to handle URI server start from desktop app to launch certain application or desktop.
    /// </summary>
    public class ParametricLaunchHandler : EnforcedLaunchHandler
    {
        private readonly IGroupPolicies groupPolicies;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Queue is concurrent because requests can arrive from callers on other threads while the
        /// scheduler dequeues in Handle.
        /// </summary>
        private ConcurrentQueue<IEntitlementAction> launchRequests = new ConcurrentQueue<IEntitlementAction>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametricLaunchHandler"/> class.
        /// </summary>
        public ParametricLaunchHandler(ILogger logger, IServer server, IServerService serverService, IGroupPolicies groupPolicies, IEventAggregator eventAggregator)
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
        /// Launch entitlement if it's requested (called by RequestLaunch previously).
        /// </summary>
        /// <returns>True if able to launch</returns>
        protected override bool Handle()
        {
            logger.LogDebug("ParametricLaunchHandler.Handle");

            // Only one request is consumed per call, so several queued requests need several
            // Handle passes.
            if (this.launchRequests.TryDequeue(out var launchRequest))
            {
                // A request with no entitlement name is dropped here and reported as not launched,
                // so nothing is queued again.
                if (string.IsNullOrEmpty(launchRequest.Entitlement))
                {
                    return false;
                }

                logger.LogDebug($"ParametricLaunchHandler Handle launch for '{launchRequest.Entitlement}'");

                // True is still returned when Execute fails, because the request was consumed; the
                // not-found event lets the UI report the failure instead.
                if (!launchRequest.Execute(this.server))
                {
                    this.eventAggregator.GetEvent<EntitlementNotFoundEvent>().Publish();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels the action, but keeps the parametric URI request to launch entitlement as planned, unless the cancellation indicates re-authentication is required.
        /// </summary>
        public override void Cancel(bool isReAuthentication)
        {
            if (this.launchRequests?.Count > 0)
            {
                // Only the most recently queued request is examined: if it is a URI server start
                // launch and this is not re-authentication, every earlier request is dropped and
                // that one survives to run after reconnecting.
                if (this.launchRequests.ToArray().Last() is EntitlementLaunchRequest { } launchRequest && isReAuthentication is false &&
                    launchRequest.ParametricPreference?.ParametricType is ParametricType.URI)
                {
                    logger.LogInformation($"URI request to launch '{launchRequest.Entitlement}' will be kept.");

                    // Clear then Enqueue is not atomic, so a request enqueued concurrently between
                    // them would also be kept.
                    this.launchRequests.Clear();
                    this.launchRequests.Enqueue(launchRequest);
                }
                else
                {
                    // The base cancel is skipped on the keep path, so the handler stays active to
                    // launch the kept request.
                    base.Cancel(false);
                    this.launchRequests?.Clear();
                }
            }
            else
            {
                base.Cancel(false);
                this.launchRequests?.Clear();
            }
        }
        /// <summary>
        /// Request to launch the given entitlement with specific parametric type.
        /// </summary>
        internal void RequestLaunch(IEntitlementAction request)
        {
            // Any desktop name locked by group policy blocks every parametric launch; the request
            // is dropped, not deferred.
            if (this.groupPolicies.DesktopName != null)
            {
                logger.LogDebug("ParametricLaunchHandler denies any launch request because GPO has locked desktop '{DesktopName}'.", this.groupPolicies.DesktopName);
                return;
            }

            logger.LogDebug("ParametricLaunchHandler Request launch for '{Entitlement}'", request.Entitlement);

            this.launchRequests.Enqueue(request);
        }
    }
}
