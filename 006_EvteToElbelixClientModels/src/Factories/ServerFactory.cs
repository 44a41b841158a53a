/*
 * Builds Server models. The constructor registers three factories as singletons in the container.
 * Create(Uri) constructs a Server whose collaborators are all resolved from that container at call
 * time. Create(string) turns a name into a URI with BuildUri and hands it to the Uri overload, and
 * a null URI gives null.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Models.Contracts;
using Microsoft.Extensions.Logging;
using System;
using Prism.Ioc;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Models.Factories
{
    public class ServerFactory : IServerFactory
    {
        private readonly ILogger logger;
        private IContainerExtension unityContainer;

        public ServerFactory( ILogger logger, IContainerExtension unityContainer )
        {
            this.logger = logger;
            this.unityContainer = unityContainer;

            // These three singletons are registered here, before any Create call resolves them.
            // The other types resolved in Create are not registered in this class.
            unityContainer.RegisterSingleton<IEntitlementActionSchedulerFactory, EntitlementActionSchedulerFactory>();

            unityContainer.RegisterSingleton<IElbelixServerFactory, ElbelixServerFactory>();
            unityContainer.RegisterSingleton<IApplicationResumptionMonitorFactory, ApplicationResumptionMonitorFactory>();
        }

        public IServer Create(Uri uri)
        {
            if ( uri == null )
            {
                return null;
            }

            return new Server(uri, logger
                , unityContainer.Resolve<IGroupPolicies>()
                , unityContainer.Resolve<IPreference>()
                , unityContainer.Resolve<IServerService>()
                , unityContainer.Resolve<IMonitorService>()
                , unityContainer.Resolve<IAuthenticationScreenFactory>()
                , unityContainer.Resolve<ISessionFactory>()
                , unityContainer.Resolve<IEntitlementFactory>()
                , unityContainer.Resolve<IEventAggregator>()
                , unityContainer.Resolve<IInstallationFileInfoFactory>()
                , unityContainer.Resolve<IEntitlementActionSchedulerFactory>()
                , unityContainer.Resolve<IElbelixServerFactory>()
                , unityContainer.Resolve<IApplicationResumptionMonitorFactory>()
                , unityContainer.Resolve<IClientService>()
            );
        }

        /// <summary>
        /// How a null or malformed name is handled depends on BuildUri. Create(Uri) returns null
        /// only when the built URI is null.
        /// </summary>
        public IServer Create( string name )
        {
            return Create( name.BuildUri() );
        }
    }
}
