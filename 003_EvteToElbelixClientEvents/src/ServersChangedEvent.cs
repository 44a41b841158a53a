using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the list of servers has changed.
    /// </summary>
    public class ServersChangedEvent : PubSubEvent
    {
    }
}
