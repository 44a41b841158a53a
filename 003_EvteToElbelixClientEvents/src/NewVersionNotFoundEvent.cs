using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that no information about a new version was found in the dsetup.ini file.
    /// </summary>
    public class NewVersionNotFoundEvent : PubSubEvent
    {
    }
}
