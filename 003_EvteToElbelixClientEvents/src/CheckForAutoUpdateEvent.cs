using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate to check for updates.
    /// </summary>
    public class CheckForAutoUpdateEvent : PubSubEvent
    {
    }
}
