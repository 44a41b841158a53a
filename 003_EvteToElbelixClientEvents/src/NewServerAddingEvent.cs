using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that a new server address has been used to connect to a server.
    /// </summary>
    public class NewServerAddingEvent : PubSubEvent
    {
    }
}
