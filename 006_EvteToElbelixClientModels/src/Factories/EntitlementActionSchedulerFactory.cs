/*
 * Creates an entitlement action scheduler for each server. The constructor registers
 * EntitlementActionScheduler as the IEntitlementActionScheduler implementation. Create resolves it
 * with the given server supplied for its IServer dependency.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Models.EntitlementActionSchedule;
using Microsoft.Extensions.Logging;
using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class EntitlementActionSchedulerFactory : IEntitlementActionSchedulerFactory
    {
        private readonly ILogger logger;
        private IContainerExtension unityContainer;

        public EntitlementActionSchedulerFactory( ILogger logger, IContainerExtension unityContainer )
        {
            this.logger = logger;
            this.unityContainer = unityContainer;

            // Create depends on this registration, so it only works on an instance built through
            // this constructor.
            unityContainer.Register<IEntitlementActionScheduler, EntitlementActionScheduler>();
        }

        public IEntitlementActionScheduler Create( IServer server )
        {
            return unityContainer.Resolve<IEntitlementActionScheduler>(
                (typeof(IServer), server)
            );
        }
    }
}
