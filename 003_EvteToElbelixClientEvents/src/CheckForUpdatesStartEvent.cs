using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the download process is starting in the CheckForUpdateView.
    /// </summary>
    public class CheckForUpdatesStartEvent : PubSubEvent
    {
    }
}
