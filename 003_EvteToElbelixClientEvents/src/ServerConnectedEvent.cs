using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the view has completed connecting to a server.
    /// </summary>
    public class ServerConnectedEvent : PubSubEvent<IServer>
    {
    }
}
