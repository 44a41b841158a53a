/*
 * Browses a named entitlement on a server through the server service. An unknown name publishes
 * EntitlementNotFoundEvent and makes Execute return false; otherwise it returns true.
 */
using Microsoft.Extensions.Localization;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.Parametric.Requests;

internal class EntitlementBrowseRequest : IEntitlementAction
{
    private readonly IServerService serverService;
    private readonly IEventAggregator eventAggregator;

    public string Entitlement { get; set; }

    public EntitlementBrowseRequest(IServerService serverService,
        IEventAggregator eventAggregator)
    {
        this.serverService = serverService;
        this.eventAggregator = eventAggregator;
    }

    /// <summary>
    /// The name comes from the Entitlement property set when the request was built, and the same
    /// server object is used for both the lookup and the browse call.
    /// </summary>
    public bool Execute(IServer server)
    {
        var entitlement = server.LookupEntitlement(Entitlement);
        if (entitlement is null)
        {
            this.eventAggregator.GetEvent<EntitlementNotFoundEvent>().Publish();
            return false;
        }
        serverService.BrowseEntitlement(server, entitlement);
        return true;
    }
}
