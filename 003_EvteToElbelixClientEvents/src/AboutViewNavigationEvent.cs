using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the about view is to to displayed.
    /// </summary>
    public class AboutViewNavigationEvent : PubSubEvent
    {
    }
}
