using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that a session has been connected and a display should be made visible.
    /// </summary>
    public class SessionConnectedEvent : PubSubEvent<ISession>
    {
    }
}
