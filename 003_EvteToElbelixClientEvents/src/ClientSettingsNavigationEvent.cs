using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the client settings view is to to displayed.
    /// </summary>
    public class ClientSettingsNavigationEvent : PubSubEvent
    {
    }
}
