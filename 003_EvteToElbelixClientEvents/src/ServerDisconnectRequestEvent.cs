using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has requested logout and server will handle the events.
    /// </summary>
    public class ServerDisconnectRequestEvent : PubSubEvent<ServerDisconnectRequestEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the ServerDisconnectRequestEvent
    /// </summary>
    public class ServerDisconnectRequestEventArgs
    {
        /// <summary>
        /// The server that the user asked to log out of.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// Whether this logout request is also a sign-out.
        /// </summary>
        public bool SignOut { get; set; }
    }
}
