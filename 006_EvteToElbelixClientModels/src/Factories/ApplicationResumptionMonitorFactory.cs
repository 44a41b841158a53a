/*
 * Builds an application resumption monitor for a server. It gives the monitor the factory's logger
 * and an event aggregator, which is resolved from the container again on every Create call.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using Microsoft.Extensions.Logging;
using Prism.Events;
using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class ApplicationResumptionMonitorFactory : IApplicationResumptionMonitorFactory
    {
        private readonly ILogger logger;
        private IContainerExtension unityContainer;

        public ApplicationResumptionMonitorFactory(ILogger logger, IContainerExtension unityContainer)
        {
            this.logger = logger;
            this.unityContainer = unityContainer;
        }

        public IApplicationResumptionMonitor Create( IServer server )
        {
            return new ApplicationResumptionMonitor( logger
                , unityContainer.Resolve<IEventAggregator>()
                , server
            );
        }
    }
}
