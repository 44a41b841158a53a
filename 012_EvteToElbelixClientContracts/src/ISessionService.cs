/*
 * Receives session progress notifications; only disconnection carries an error string.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public interface ISessionService
    {
        void SessionConnecting(ISession session);
        void SessionLoading(ISession session);
        void SessionConnected(ISession session);
        void SessionDisconnected(ISession session, string error);
    }
}
