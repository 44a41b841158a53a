/*
 * Declares a factory that builds a model entitlement from a server and an SDK entitlement object.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IEntitlementFactory
    {
        IEntitlement Create(IServer server, IElbelixEntitlement entitlement);
    }
}
