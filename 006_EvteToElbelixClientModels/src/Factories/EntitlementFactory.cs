/*
 * Wraps an SDK entitlement in a new model Entitlement for the given server, passing along the
 * logger injected into this factory.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.SDK;
using Microsoft.Extensions.Logging;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class EntitlementFactory : IEntitlementFactory
    {
        private readonly ILogger logger;

        public IEntitlement Create(IServer server, IElbelixEntitlement entitlement)
        {
            return new Entitlement( server, entitlement, logger );
        }

        public EntitlementFactory(ILogger logger)
        {
            this.logger = logger;
        }
    }
}
