using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has logged out of a server.
    /// </summary>
    public class ServerLoggingOutEvent : PubSubEvent<IServer>
    {
    }
}
