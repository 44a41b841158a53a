using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate to hide the client.
    /// </summary>
    public class ClientHideEvent : PubSubEvent 
    {
    }
}
