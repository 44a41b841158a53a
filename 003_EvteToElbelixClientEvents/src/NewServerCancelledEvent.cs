using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has cancelled the addition of a new server connection.
    /// </summary>
    public class NewServerCancelledEvent : PubSubEvent
    {
    }
}
