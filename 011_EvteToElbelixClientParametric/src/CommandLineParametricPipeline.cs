/*
 * Builds a fixed chain of parametric handlers and runs a preference through it to obtain the
 * process exit code. CreateHandler makes a ShutdownHandler the head and links eleven more handlers
 * behind it with Then, in the order written, and Invoke builds a fresh chain on every call and
 * passes the preference to that head. The services received in the constructor go to the handlers
 * that need them, while the group policies and the logger are taken from the application once, at
 * construction.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Parametric.Handlers;

namespace EvteTo.Elbelix.Client.Parametric
{
    /// <summary>
    /// Represents the parametric pipeline in command line.
    /// </summary>
    /// <param name="app">The core application.</param>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="clientService">The client service.</param>
    /// <param name="serverService">The server service.</param>
    /// <param name="monitorService">The monitor service.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <param name="localizer">The localizer.</param>
    /// <param name="supportInformation">The support information.</param>
    public class CommandLineParametricPipeline(
        IApplication app,
        IEventAggregator eventAggregator,
        IClientService clientService,
        IServerService serverService,
        IMonitorService monitorService,
        IProcessIdentity processIdentity,
        IStringLocalizer localizer,
        ISupportInformation supportInformation) : IParametricPipeline
    {
        private readonly IApplication app = app;
        private readonly IEventAggregator eventAggregator = eventAggregator;
        private readonly IClientService clientService = clientService;
        private readonly IServerService serverService = serverService;
        private readonly IMonitorService monitorService = monitorService;
        private readonly IProcessIdentity processIdentity = processIdentity;
        /// <summary>
        /// Read once from the application when the pipeline is constructed, and the handlers built
        /// later receive these same instances.
        /// </summary>
        private readonly IGroupPolicies groupPolicies = app.Policies;
        private readonly ILogger logger = app.GetLogger<CommandLineParametricPipeline>();
        private readonly IStringLocalizer localizer = localizer;
        private readonly ISupportInformation supportInformation = supportInformation;

        /// <inheritdoc/>
        public ExitCode? Invoke(IParametricPreference parametricPreference)
        {
            var handler = CreateHandler();
            // The as cast yields null for any IParametricPreference that is not a
            // ParametricPreference, and the null-forgiving operator lets that null reach the
            // handler.
            return handler.Invoke((parametricPreference as ParametricPreference)!);
        }

        [SuppressMessage("ReSharper", "RedundantSuppressNullableWarningExpression")]
        internal ParametricHandler<ParametricPreference> CreateHandler()
        {
            var handler = new ShutdownHandler(eventAggregator, processIdentity);
            handler
                .Then(new UninstallHandler(serverService))
                .Then(new LanguageHandler(app, logger))
                .Then(new PrintEnvironmentInfoHandler(clientService, logger))
                .Then(new ListMonitorsHandler(monitorService))
                .Then(new ServerUrlHandler(app, localizer))
                .Then(new AppManagementHandler(logger, groupPolicies))
                .Then(new KioskHandler(clientService, groupPolicies, logger))
                .Then(new NonInteractiveHandler(logger, groupPolicies))
                .Then(new UseExistingHandler(processIdentity, groupPolicies))
                .Then(new SupportTextHandler(supportInformation))
                .Then(new EntitlementActionHandler(app, serverService, eventAggregator!));
            // The head is returned, so Invoke always enters the chain at ShutdownHandler.
            return handler;
        }
    }
}
