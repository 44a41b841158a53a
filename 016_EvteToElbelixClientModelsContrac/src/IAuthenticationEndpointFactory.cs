/*
 * Declares a factory contract that produces an authentication endpoint for a given server.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IAuthenticationEndpointFactory
    {
        IAuthenticationEndpoint Create(IServer server);
    }
}
