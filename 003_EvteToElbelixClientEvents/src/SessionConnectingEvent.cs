using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the client is about to create a remote connection to a session. 
    /// This allows the UI to show a display for that session and indicate a wait is happening.
    /// </summary>
    public class SessionConnectingEvent : PubSubEvent<ISession>
    {
    }
}
