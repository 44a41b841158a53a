using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate to quit the client.
    /// </summary>
    public class ClientQuitEvent : PubSubEvent
    {
    }
}
