/*
 * Declares a factory that creates the event-receiving connection for a session and its SDK remote
 * context.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface ISessionConnectionFactory
    {
        ISessionConnection CreateRemoteConnection(ISession session, IElbelixRemoteContext hzRemoteContext);
    }
}
