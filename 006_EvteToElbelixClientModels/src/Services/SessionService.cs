/*
 * Each method logs the session id first and then publishes the matching Prism event. Connecting
 * and loading are logged at debug level, connected and disconnected at info level. Disconnection
 * wraps the session and error text in SessionDisconnectedEventArgs, while the other three publish
 * the session object itself.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using Prism.Events;
using Microsoft.Extensions.Logging;

namespace EvteTo.Elbelix.Client.Models.Services
{
    /// <summary>
    /// Publishes session events to eventAggregator for subscribers.
    /// </summary>
    public class SessionService : ISessionService
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger logger;

        public SessionService(IEventAggregator eventAggregator, ILogger logger)
        {
            this.eventAggregator = eventAggregator;
            this.logger = logger;
        }

        /// <inheritdoc />
        public void SessionConnecting(ISession session)
        {
            // session must not be null, because its Id is read before anything is published.
            logger.For().Debug("Session {session} is connecting.", session.Id);
            eventAggregator.GetEvent<SessionConnectingEvent>().Publish(session);
        }

        /// <inheritdoc />
        public void SessionLoading(ISession session)
        {
            logger.For().Debug("Session {session} is loading.", session.Id);
            eventAggregator.GetEvent<SessionLoadingEvent>().Publish(session);
        }

        /// <inheritdoc />
        public void SessionConnected(ISession session)
        {
            logger.For().Info("Session {session} connected.", session.Id);
            eventAggregator.GetEvent<SessionConnectedEvent>().Publish(session);
        }

        /// <inheritdoc />
        public void SessionDisconnected(ISession session, string error)
        {
            logger.For().Info("Session {session} disconnected: {error}", session.Id, error);
            eventAggregator.GetEvent<SessionDisconnectedEvent>().Publish(new SessionDisconnectedEventArgs() {
                Session = session,
                Error = error,
            });
        }
    }
}
