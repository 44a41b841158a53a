using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that an agent connection has been launched. Session events can be wired up to the session.
    /// </summary>
    public class SessionCreatedEvent : PubSubEvent<IServer>
    {
    }
}
