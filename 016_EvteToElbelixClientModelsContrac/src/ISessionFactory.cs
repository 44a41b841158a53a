/*
 * Declares a factory that builds a model session from a server and an SDK session.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface ISessionFactory
    {
        ISession CreateSession(IServer server, IElbelixSession session);
    }
}
