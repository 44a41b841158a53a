using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the App is about to shutdown.
    /// </summary>
    public class ShutdownEvent : PubSubEvent
    {
    }
}
