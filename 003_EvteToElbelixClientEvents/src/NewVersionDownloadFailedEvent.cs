using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the new client installer has failed to be downloaded.
    /// </summary>
    public class NewVersionDownloadFailedEvent : PubSubEvent
    {
    }
}
