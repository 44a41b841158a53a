using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the application list view is changed and need to update the display.
    /// </summary>
    public class ApplicationDisplayChangedEvent : PubSubEvent
    {
    }
}
