using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the user has logged out of a server.
    /// </summary>
    public class ServerLoggedOutEvent : PubSubEvent<IServer>
    {
    }
}
