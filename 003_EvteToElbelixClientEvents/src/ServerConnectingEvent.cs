using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that a connection to a server has been started.
    /// </summary>
    public class ServerConnectingEvent : PubSubEvent<IServer>
    {
    }
}
