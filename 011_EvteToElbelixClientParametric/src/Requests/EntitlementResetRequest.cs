/*
 * Resets a named entitlement on the given server in the way that fits its kind, and publishes
 * EntitlementNotFoundEvent when the name is unknown.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Parametric.Requests;

internal class EntitlementResetRequest : IEntitlementAction
{
    private readonly IEventAggregator eventAggregator;
    private readonly ILogger logger;

    public string Entitlement { get; set; }

    public EntitlementResetRequest(IEventAggregator eventAggregator, ILogger logger)
    {
        this.eventAggregator = eventAggregator;
        this.logger = logger;
    }

    public bool Execute(IServer server)
    {
        var entitlement = server.LookupEntitlement(Entitlement);
        if (entitlement is null)
        {
            this.eventAggregator.GetEvent<EntitlementNotFoundEvent>().Publish();
            return false;
        }

        // IsDesktop is tested first, so an entitlement that reports both kinds is reset as a
        // desktop. An application leads to ResetAllApplicationSessions, which takes no entitlement
        // id. Any other kind is logged as not applicable and returns false.
        if (entitlement.IsDesktop)
        {
            server.ResetDesktop(entitlement.Id);
        }
        else if (entitlement.IsApplication)
        {
            server.ResetAllApplicationSessions();
        }
        else
        {
            logger.For().Warn("The requested reset action is not applicable to {e}", entitlement.Name);
            return false;
        }
        return true;
    }
}
