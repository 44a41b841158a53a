using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate to skip the new version.
    /// </summary>
    public class NewVersionSkipEvent : PubSubEvent
    {
    }
}
