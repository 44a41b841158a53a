using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that a remote session has disconnected and receiving this event means the display should no longer be visible.
    /// </summary>
    public class SessionDisconnectedEvent : PubSubEvent<SessionDisconnectedEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the SessionDisconnectedEvent
    /// </summary>
    public class SessionDisconnectedEventArgs
    {
        /// <summary>
        /// The session that disconnected.
        /// </summary>
        public ISession Session { get; set; }

        /// <summary>
        /// The text that describes the disconnect error.
        /// </summary>
        public String Error { get; set; }

    }
}
