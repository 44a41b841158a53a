using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has requested to switch protocols.
    /// </summary>
    public class SwitchProtocolEvent : PubSubEvent<SwitchProtocolEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the SwitchProtocolEvent
    /// </summary>
    public class SwitchProtocolEventArgs
    {
        /// <summary>
        /// The server that hosts the entitlement whose protocol is being switched.
        /// </summary>
        public IServer Server { get; set; }

        public String EntitlementId { get; set; }

        /// <summary>
        /// Null when no protocol is currently in use.
        /// </summary>
        public RemoteProtocol? ExistingProtocol { get; set; }
    }
}
