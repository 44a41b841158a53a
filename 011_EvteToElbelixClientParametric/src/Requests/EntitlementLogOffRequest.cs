/*
 * Logs off the desktop that matches a named entitlement on the given server. Execute returns true
 * once the logoff is requested, and false after publishing EntitlementNotFoundEvent when the name
 * is unknown.
 */
using Microsoft.Extensions.Localization;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.Parametric.Requests;

internal class EntitlementLogOffRequest : IEntitlementAction
{
    private readonly IEventAggregator eventAggregator;

    public string Entitlement { get; set; }

    public EntitlementLogOffRequest(IEventAggregator eventAggregator)
    {
        this.eventAggregator = eventAggregator;
    }

    public bool Execute(IServer server)
    {
        var entitlement = server.LookupEntitlement(Entitlement);
        if (entitlement is null)
        {
            this.eventAggregator.GetEvent<EntitlementNotFoundEvent>().Publish();
            return false;
        }

        // Any entitlement that is found has its Id passed to LogoffDesktop, whatever its kind.
        server.LogoffDesktop(entitlement.Id);
        return true;
    }
}
