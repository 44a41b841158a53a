/*
 * Creates a model Session by resolving the concrete Session type from the container. The given
 * server and SDK session are supplied as the values for its IServer and IElbelixSession
 * parameters.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.SDK;
using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class SessionFactory : ISessionFactory
    {
        private readonly IContainerProvider container;

        public SessionFactory(IContainerProvider container)
        {
            this.container = container;
        }

        public ISession CreateSession(IServer server, IElbelixSession session)
        {
            return container.Resolve<Session>(
                (typeof(IServer), server),
                (typeof(IElbelixSession), session)
            );
        }
    }
}
