using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Parametric.Requests;

/// <summary>
/// Restarts the desktop of the named entitlement.
/// </summary>
internal class EntitlementRestartRequest : IEntitlementAction
{
    private readonly IEventAggregator eventAggregator;

    public string Entitlement { get; set; }

    public EntitlementRestartRequest(IEventAggregator eventAggregator)
    {
        this.eventAggregator = eventAggregator;
    }

    public bool Execute(IServer server)
    {
        // Unlike the other requests, an unknown name returns false without publishing
        // EntitlementNotFoundEvent.
        var entitlement = server.LookupEntitlement(Entitlement);
        if (entitlement is null)
        {
            return false;
        }
        server.RestartDesktop(entitlement.Id);
        return true;
    }
}
