/*
 * Declares a factory contract that produces an IElbelixServer for a given server.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IElbelixServerFactory
    {
        IElbelixServer Create(IServer server);
    }
}
