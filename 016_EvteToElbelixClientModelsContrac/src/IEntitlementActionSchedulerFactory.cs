/*
 * Declares a factory contract that produces an entitlement action scheduler for one server.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IEntitlementActionSchedulerFactory
    {
        IEntitlementActionScheduler Create(IServer server);
    }
}
