/*
 * Resolves an authentication endpoint from the container. The given server is supplied as the
 * value for an IServer dependency, so each resolved endpoint is tied to the server passed to
 * Create.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class AuthenticationEndpointFactory : IAuthenticationEndpointFactory
    {
        private readonly IContainerExtension container;

        public IAuthenticationEndpoint Create(IServer server)
        {
            var endpoint = container.Resolve<IAuthenticationEndpoint>(
                (typeof(IServer), server)
            );
            return endpoint;
        }

        public AuthenticationEndpointFactory(IContainerExtension container)
        {
            this.container = container;
        }
    }
}
