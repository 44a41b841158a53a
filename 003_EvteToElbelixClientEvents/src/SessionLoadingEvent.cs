using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that a view is about to establish a display connection. This allows the UI to show a display for that session and indicate feedback to 
    /// the user as it is going on.
    /// </summary>
    public class SessionLoadingEvent : PubSubEvent<ISession>
    {
    }
}
