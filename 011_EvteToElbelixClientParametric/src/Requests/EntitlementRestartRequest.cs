/*
 * Restarts the desktop that matches a named entitlement on the given server, returning true once
 * RestartDesktop has been called.
 */
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.Parametric.Requests;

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
        // Like the other requests, an unknown name publishes EntitlementNotFoundEvent
        // and returns false.
        var entitlement = server.LookupEntitlement(Entitlement);
        if (entitlement is null)
        {
            eventAggregator.GetEvent<EntitlementNotFoundEvent>().Publish();
            return false;
        }
        // The found entitlement's Id is passed on without checking whether it is a desktop or an
        // application, so every kind of entitlement reaches RestartDesktop.
        server.RestartDesktop(entitlement.Id);
        return true;
    }
}
