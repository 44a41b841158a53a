/*
 * Runs URI-derived options through a fixed chain of handlers: server URL, kiosk, use-existing,
 * then entitlement action. Each Invoke builds a fresh chain, so no handler state carries over
 * between calls. The dependencies are held only to construct those handlers, and the group
 * policies and logger are taken from the application.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Parametric.Handlers;

namespace EvteTo.Elbelix.Client.Parametric;

public class UriParametricPipeline : IParametricPipeline
{
    private readonly IApplication app;
    private readonly IClientService clientService;
    private readonly IEventAggregator eventAggregator;
    private readonly IServerService serverService;
    private readonly IProcessIdentity processIdentity;
    private readonly IGroupPolicies groupPolicies;
    private readonly IStringLocalizer localizer;
    private readonly ILogger logger;

    public UriParametricPipeline(
        IApplication app,
        IClientService clientService,
        IEventAggregator eventAggregator,
        IServerService serverService,
        IProcessIdentity processIdentity,
        IStringLocalizer localizer)
    {
        this.app = app;
        this.clientService = clientService;
        this.eventAggregator = eventAggregator;
        this.serverService = serverService;
        this.processIdentity = processIdentity;
        this.groupPolicies = app.Policies;
        this.localizer = localizer;
        this.logger = app.GetLogger<UriParametricPipeline>();
    }

    public ExitCode? Invoke(IParametricPreference parametricPreference)
    {
        // The cast uses as, so a preference that is not a ParametricPreference reaches the chain
        // as null.
        return this.CreateHandler().Invoke(parametricPreference as ParametricPreference);
    }

    internal ParametricHandler<ParametricPreference> CreateHandler()
    {
        ServerUrlHandler serverUriHandler = new(app, localizer);
        // Handlers are linked in the order written, and the head, ServerUrlHandler, is returned,
        // so invocation always starts with the server URL step.
        serverUriHandler.Then(new KioskHandler(clientService, groupPolicies, logger))
            .Then(new UseExistingHandler(processIdentity, groupPolicies))
            .Then(new EntitlementActionHandler(app, serverService, eventAggregator))
            ;

        return serverUriHandler;
    }
}
