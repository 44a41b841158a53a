/*
 * Holds at most one authentication-status request for one server and tracks whether it is running.
 * RequestAction keeps the first request while the server is logged in. Execute sends it once and
 * then reports busy, which holds back the scheduler's other actions. GetAuthStatusDoneEvent for
 * this server clears that state and publishes EntitlementRequestEvent so the scheduler processes
 * again. The handler subscribes in its constructor and must be disposed to unsubscribe.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;
using Prism.Events;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;

public class GetAuthStatusHandler
{
    private readonly ILogger logger;
    private readonly IServer server;
    private readonly IEventAggregator eventAggregator;
    private SubscriptionToken? eventToken;
    private bool disposed;
    private bool inProgress;
    private GetAuthStatusRequest? request;

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        if (disposing)
        {
            // The token is assigned in the constructor, so it is set by the time Dispose runs.
            eventToken!.Dispose();
            logger.For().Trace("Disposing GetAuthStatusHandler.");
        }
        disposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
    }

    public GetAuthStatusHandler(ILogger logger, IServer server, IEventAggregator eventAggregator)
    {
        this.logger = logger;
        this.server = server;
        this.eventAggregator = eventAggregator;
        eventToken = this.eventAggregator
        .GetEvent<GetAuthStatusDoneEvent>()
        .Subscribe(GetAuthStatusDone, ThreadOption.PublisherThread, true);
    }

    /// <summary>
    /// Returns true while a request is in flight or has just been sent, and false only when nothing
    /// is queued.
    /// </summary>
    internal bool Execute()
    {
        if (inProgress)
        {
            return true;
        }
        if (request == null)
        {
            return false;
        }
        logger.For().Debug("GetAuthStatus request is sent to {ServerURL}.", server.Uri);
        inProgress = true;
        request.Execute(server);
        return true;
    }

    internal void RequestAction(IEntitlementAction action)
    {
        if (action is not GetAuthStatusRequest req)
        {
            return;
        }
        // Requests made while the server is logged out are dropped, not kept for later.
        if (!server.IsLoggedIn)
        {
            logger.For().Debug("Ignore GetAuthStatus request due to {ServerURL} is not logged in.", server.Uri);
            return;
        }
        if (request == null)
        {
            logger.For().Debug("GetAuthStatus request is enqueued to {ServerURL}.", server.Uri);
            request = req;
        }
        else
        {
            logger.For().Debug("Ignore the GetAuthStatus request due to there is alreay one in {ServerURL}.", server.Uri);
        }
    }

    private void GetAuthStatusDone(IServer server)
    {
        if (this.server != server)
        {
            return;
        }
        logger.For().Debug("GetAuthStatus request is done in {ServerURL}.", server.Uri);
        inProgress = false;
        request = null;
        // This event makes the scheduler run Process again for this server, so actions held back
        // while the request was busy can proceed.
        eventAggregator.GetEvent<EntitlementRequestEvent>().Publish(server);
    }
}
