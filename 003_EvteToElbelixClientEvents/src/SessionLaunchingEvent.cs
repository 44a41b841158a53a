using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the a session is about to be created for a particular entitlement.
    /// </summary>
    public class SessionLaunchingEvent : PubSubEvent<SessionLaunchingEventArgs>
    {
    }



    /// <summary>
    /// The event argument object of the SessionLaunchingEvent
    /// </summary>
    public class SessionLaunchingEventArgs
    {
        /// <summary>
        /// The server and entitlement for which a session is about to be created.
        /// </summary>
        public IServer Server { get; set; }
        public IEntitlement Entitlement { get; set; }
    }

}
