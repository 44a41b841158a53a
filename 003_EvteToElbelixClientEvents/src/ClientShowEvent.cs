using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate to bring the client to the foreground.
    /// </summary>
    public class ClientShowEvent : PubSubEvent
    {
    }
}
