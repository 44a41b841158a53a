/*
 * Queues refresh requests for one server and runs them one at a time. Execute starts the head of
 * the queue once, then keeps reporting busy until RefreshDone removes it; the scheduler calls
 * RefreshDone on EntitlementPostLoadedEvent. A forced request is always queued, while a normal one
 * is queued only when the queue is empty, so repeated normal requests collapse into one.
 * headStarted links the head's single run to its removal.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public class EntitlementRefreshHandler
{
    private readonly ILogger logger;
    private readonly IServer server;
    private readonly IEventAggregator eventAggregator;
    protected List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();
    private ConcurrentQueue<IEntitlementAction> refreshActions = new ConcurrentQueue<IEntitlementAction>();
    /// <summary>
    /// Whether the current head has already run. Volatile, so the write in RefreshDone on the
    /// publishing thread is visible to later Execute calls on another thread.
    /// </summary>
    private volatile bool headStarted;

    public EntitlementRefreshHandler(ILogger logger, IServer server, IEventAggregator eventAggregator)
    {
        this.logger = logger;
        this.server = server;
        this.eventAggregator = eventAggregator;
    }

    public void RefreshDone(IServer server)
    {
        if (this.server != server)
        {
            return;
        }
        logger.For().Debug("The server {ServerUri} received {EventName}.", server.Uri, nameof(EntitlementLoadedEvent));
        if (refreshActions.IsEmpty) // This should not happen!
        {
            return;
        }
        logger.For().Debug("The refresh request will be removed as refreshment done.");
        // Removing the head and clearing headStarted lets the next queued request start on the
        // next Execute.
        refreshActions.TryDequeue(out _);
        headStarted = false;
    }

    internal void RequestAction(IEntitlementAction action)
    {
        if (action is not EntitlementRefreshRequest req)
        {
            return;
        }
        // With an empty queue, a normal request is queued and a second normal one is ignored. A
        // forced one is queued behind it and starts after the first RefreshDone.
        if (req.Forcibly)
        {
            logger.For().Trace("Force refresh request is enqueued.");
            refreshActions.Enqueue(action);
        }
        else
        {
            if (refreshActions.IsEmpty)
            {
                logger.For().Trace("Normal refresh request is enqueued.");
                refreshActions.Enqueue(action);
            }
            else
            {
                logger.For().Trace("Normal refresh request is ignored.");
            }
        }
    }

    internal bool Execute()
    {
        if (refreshActions.IsEmpty)
        {
            logger.For().Trace("There is no pending refresh request.");
            return false;
        }
        if (!refreshActions.TryPeek(out var req))
        {
            logger.For().Error("Failed to peek the refresh request from the queue.");
            return false;
        }
        // The head runs once; later Process calls wait while it is queued, until RefreshDone
        // removes it.
        if (headStarted)
        {
            return true;
        }
        headStarted = true;
        logger.For().Info("Start the refresh request.");
        req.Execute(server);
        return true;
    }

    #region Implement Disposable

    /// <summary>
    /// Disposes the tokens once; later calls return at once.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            subscriptionTokens.ForEach(token => { token.Dispose(); });
            subscriptionTokens.Clear();
            logger.For().Debug("Disposing EntitlementRefreshHandler.");
        }
        _disposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
    }

    private bool _disposed;

    #endregion
}
