/*
 * Schedules entitlement actions for one server: refresh requests, authentication-status checks, a
 * chain of launch handlers and a queue of general actions. Start recreates the handlers and
 * subscribes to server events, and each matching event calls Process. Process lets a pending
 * refresh or auth-status request block everything else. While a launch is pending it runs only
 * general actions; otherwise it runs the enforced handlers, then the launch chain until one acts,
 * then one general action. RequestAction routes requests by type, and Stop or Dispose drop the
 * refresh handler and subscriptions.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Prism.Events;
using System.Collections.Concurrent;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public class EntitlementActionScheduler : IEntitlementActionScheduler, IDisposable
{
    private readonly ILogger logger;
    private readonly IServer server;
    private readonly IGroupPolicies groupPolicies;
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    /// <summary>
    /// Non-launch actions, run one per ExecuteGeneralActions call in FIFO order.
    /// </summary>
    private readonly ConcurrentQueue<IEntitlementAction> generalActions = new();
    private EntitlementRefreshHandler? entitlementRefreshHandler;
    private GPOLockedLaunchHandler? gpoLockedLaunchHandler;
    private SingleAutoLaunchHandler? singleAutoLaunchHandler;
    /// <summary>
    /// Created in the constructor rather than in Start, so parametric requests can be routed before
    /// Start and Start does not replace this handler.
    /// </summary>
    private ParametricLaunchHandler? parametricLaunchHandler;
    private UserManualLaunchHandler? userManualLaunchHandler;
    private DesktopAutoLaunchHandler? desktopAutoLaunchHandler;
    private AutoResumptionLaunchHandler? autoResumptionLaunchHandler;
    private AutoPreLaunchHandler? autoPreLaunchHandler;
    private GetAuthStatusHandler? getAuthStatusHandler;
    /// <summary>
    /// Tokens for the subscriptions made in Start. Stop disposes them to unsubscribe.
    /// </summary>
    protected List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

    public EntitlementActionScheduler(ILogger logger,
        IServer server,
        IGroupPolicies groupPolicies,
        IEventAggregator eventAggregator,
        IServerService serverService)
    {
        this.logger = logger;
        this.server = server;
        this.groupPolicies = groupPolicies;
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
        parametricLaunchHandler = new ParametricLaunchHandler(logger, server, serverService, groupPolicies, eventAggregator);
    }

    public void Start()
    {
        // Stopping first means a second Start does not stack duplicate subscriptions or keep the
        // old refresh handler.
        Stop();
        logger.For().Debug("EntitlementActionScheduler is starting ...");
        // Recreating the handlers discards whatever the previous ones held. Handlers that Clear
        // set to null come back only here.
        entitlementRefreshHandler = new EntitlementRefreshHandler(logger, server, eventAggregator);
        gpoLockedLaunchHandler = new GPOLockedLaunchHandler(logger, server, serverService, groupPolicies);
        singleAutoLaunchHandler = new SingleAutoLaunchHandler(logger, server, serverService);
        userManualLaunchHandler = new UserManualLaunchHandler(logger, server, serverService, groupPolicies, eventAggregator);
        desktopAutoLaunchHandler = new DesktopAutoLaunchHandler(logger, server, serverService);
        autoResumptionLaunchHandler = new AutoResumptionLaunchHandler(logger, server, serverService);
        autoPreLaunchHandler = new AutoPreLaunchHandler(logger, server, serverService);
        // The old auth-status handler holds its own GetAuthStatusDoneEvent subscription, so it is
        // disposed before it is replaced.
        getAuthStatusHandler?.Dispose();
        getAuthStatusHandler = new GetAuthStatusHandler(logger, server, eventAggregator);
        // Passed as Prism's keepSubscriberReferenceAlive, so the lambdas are held strongly and
        // stay subscribed until their tokens are disposed. PublisherThread runs them synchronously
        // on the publishing thread.
        const bool KEEP_SUBSCRIPTION_BACKGROUND = true;
        // These events carry a server, and each handler reacts only when it is this scheduler's
        // server by reference.
        subscriptionTokens.Add(eventAggregator.GetEvent<EntitlementPostLoadedEvent>().Subscribe((s) =>
        {
            if (s == server)
            {
                logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(EntitlementPostLoadedEvent));
                // RefreshDone runs before Process, so the finished refresh is dequeued and no
                // longer blocks the other actions.
                entitlementRefreshHandler?.RefreshDone(server);
                Process();
            }
        }, ThreadOption.PublisherThread, KEEP_SUBSCRIPTION_BACKGROUND));

        subscriptionTokens.Add(eventAggregator.GetEvent<SessionConnectedEvent>().Subscribe((session) =>
        {
            if (session?.Server == server)
            {
                logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(SessionConnectedEvent));
                Process();
            }
        }, ThreadOption.PublisherThread, KEEP_SUBSCRIPTION_BACKGROUND));

        subscriptionTokens.Add(eventAggregator.GetEvent<PrelaunchFailedEvent>().Subscribe((args) =>
        {
            if (args.Server == server)
            {
                logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(PrelaunchFailedEvent));
                Process();
            }
        }, ThreadOption.PublisherThread, KEEP_SUBSCRIPTION_BACKGROUND));

        subscriptionTokens.Add(eventAggregator.GetEvent<EntitlementRequestEvent>().Subscribe((s) =>
        {
            if (s == server)
            {
                logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(EntitlementRequestEvent));
                Process();
            }
        }, ThreadOption.PublisherThread, KEEP_SUBSCRIPTION_BACKGROUND));

        subscriptionTokens.Add(eventAggregator.GetEvent<EntitlementRefreshEvent>().Subscribe((s) =>
        {
            if (s == server)
            {
                logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(EntitlementRefreshEvent));
                Process();
            }
        }, ThreadOption.PublisherThread, KEEP_SUBSCRIPTION_BACKGROUND));

        // Cancelling only marks the resumption handler done. No Process run is triggered.
        subscriptionTokens.Add(eventAggregator.GetEvent<CancelAppResumptionEvent>().Subscribe((s) =>
        {
            if (s == server)
            {
                logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(CancelAppResumptionEvent));
                autoResumptionLaunchHandler?.Cancel();
            }
        }, ThreadOption.PublisherThread, KEEP_SUBSCRIPTION_BACKGROUND));
        logger.For().Debug("EntitlementActionScheduler started.");
    }

    public void Stop()
    {
        entitlementRefreshHandler?.Dispose();
        entitlementRefreshHandler = null;
        subscriptionTokens.ForEach(token => { token.Dispose(); });
        subscriptionTokens.Clear();
        logger.For().Debug("EntitlementActionScheduler stopped.");
    }

    /// <summary>
    /// Each step either stops or falls through. For example, if the refresh queue's head has
    /// already started, refresh Execute returns true and Process returns without launching
    /// anything. Once RefreshDone removes it and no auth-status request is busy, a call with no
    /// pending launch reaches the launch handlers.
    /// </summary>
    public void Process()
    {
        // A refresh is started only when no launch is pending; otherwise it stays queued.
        if (!server.HasPendingLaunch)
        {
            if (entitlementRefreshHandler?.Execute() == true)
            {
                logger.For().Debug("There is pending refresh request, other actions have to wait.");
                return;
            }
        }
        // The auth-status check is consulted whether or not a launch is pending, and while it is
        // busy nothing else advances.
        if (getAuthStatusHandler?.Execute() == true)
        {
            logger.For().Debug("There get authentication status request is in progress, other actions have to wait.");
            return;
        }
        // While a launch is pending, no new launch is attempted and only the general queue
        // advances.
        if(server.HasPendingLaunch)
        {
            ExecuteGeneralActions();
            return;
        }
        // A policy-locked desktop launch cancels every launch handler, so the queued parametric,
        // manual, desktop and pre-launch handlers do not launch as well.
        if (gpoLockedLaunchHandler?.Execute() == true)
        {
            CancelLaunch();
        }
        // The same cancelling happens when the single auto launch handler acts.
        if (singleAutoLaunchHandler?.Execute() == true)
        {
            CancelLaunch();
        }
        // Handlers already done are dropped before the chain, so they are not run again.
        Clear();
        // The || short-circuits, so handlers are tried in priority order and stop at the first
        // that returns true. If parametric returns false and user manual returns true, the
        // desktop, resumption and pre-launch handlers are not executed this round.
        if (parametricLaunchHandler?.Execute() == true || userManualLaunchHandler?.Execute() == true ||
            desktopAutoLaunchHandler?.Execute() == true || autoResumptionLaunchHandler?.Execute() == true ||
            autoPreLaunchHandler?.Execute() == true)
        {
            logger.For().Debug("EntitlementActionScheduler Process succeeds.");
        }
        else
        {
            logger.For().Debug("EntitlementActionScheduler Process ends.");
        }
        // Drops the handlers that finished during the chain, such as the desktop auto handler
        // after its single attempt.
        Clear();
        ExecuteGeneralActions();
    }

    /// <summary>
    /// Only these four handlers are ever nulled. The parametric, user manual and auto-resumption
    /// handlers are kept until Start replaces them or, for parametric, permanently.
    /// </summary>
    private void Clear()
    {
        if (gpoLockedLaunchHandler?.IsDone == true)
        {
            logger.For().Debug("GPOLockedLaunchHandler freed!");
            gpoLockedLaunchHandler = null;
        }
        if (singleAutoLaunchHandler?.IsDone == true)
        {
            logger.For().Debug("SingleAutoLaunchHandler freed!");
            singleAutoLaunchHandler = null;
        }
        if (desktopAutoLaunchHandler?.IsDone == true)
        {
            logger.For().Debug("DesktopAutoLaunchHandler freed!");
            desktopAutoLaunchHandler = null;
        }
        if (autoPreLaunchHandler?.IsDone == true)
        {
            logger.For().Debug("AutoPreLaunchHandler freed!");
            autoPreLaunchHandler = null;
        }
    }

    /// <summary>
    /// Empties the general queue and cancels the launch handlers. Queued refresh and auth-status
    /// requests are left untouched.
    /// </summary>
    public void CancelAll(bool isReAuthentication = false)
    {
        generalActions?.Clear();
        CancelLaunch(isReAuthentication);
    }

    internal void CancelLaunch(bool isReAuthentication = false)
    {
        gpoLockedLaunchHandler?.Cancel(isReAuthentication);
        singleAutoLaunchHandler?.Cancel(isReAuthentication);
        parametricLaunchHandler?.Cancel(isReAuthentication);
        userManualLaunchHandler?.Cancel(isReAuthentication);
        desktopAutoLaunchHandler?.Cancel(isReAuthentication);
        autoResumptionLaunchHandler?.Cancel(isReAuthentication);
        autoPreLaunchHandler?.Cancel(isReAuthentication);
    }

    public void RequestAction(IEntitlementAction action)
    {
        if (action is EntitlementLaunchRequest)
        {
            var launchReq = action as EntitlementLaunchRequest;
            // Requests with a parametric preference or high priority go to the parametric handler,
            // which runs first in Process. All others go to the manual handler.
            if (launchReq!.ParametricPreference != null || launchReq!.HighPriority)
            {
                parametricLaunchHandler?.RequestLaunch(action);
            }
            else
            {
                userManualLaunchHandler?.RequestLaunch(action);
            }
            // Desktop Auto Launch will not expose to external use!
        }
        else if (action is EntitlementRefreshRequest)
        {
            // The refresh handler exists only between Start and Stop, so this call requires Start
            // to have run without a later Stop.
            entitlementRefreshHandler!.RequestAction(action);
        }
        else if (action is GetAuthStatusRequest)
        {
            // Before Start the auth-status handler is null, and the request is dropped.
            getAuthStatusHandler?.RequestAction(action);
        }
        else
        {
            logger.For().Debug("Server Request general action for '{Entitlement}'", action.Entitlement);
            generalActions.Enqueue(action);
        }
    }

    /// <summary>
    /// Runs at most one queued action per call.
    /// </summary>
    internal void ExecuteGeneralActions()
    {
        logger.For().Debug("Server process non-launch requests");
        if (generalActions.TryDequeue(out var action))
        {
            // An action with an empty entitlement is dequeued and discarded without running.
            if (string.IsNullOrEmpty(action.Entitlement))
            {
                return;
            }
            logger.For().Debug("Server handle non-launch for '{Entitlement}'.", action.Entitlement);
            // A failed action is only logged; it is not re-queued.
            if (!action.Execute(server))
            {
                logger.For().Error("Server fails to handle non-launch for '{Entitlement}'.", action.Entitlement);
            }
        }
    }

    /// <summary>
    /// Only the first call stops the scheduler; later calls return at once.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            Stop();
        }
        _disposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
    }

    private bool _disposed;
}
