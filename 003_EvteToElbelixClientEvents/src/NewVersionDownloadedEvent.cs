using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the new client installer has been downloaded.
    /// </summary>
    public class NewVersionDownloadedEvent : PubSubEvent
    {
    }
}
