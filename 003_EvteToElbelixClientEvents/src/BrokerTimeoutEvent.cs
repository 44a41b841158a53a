using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate broker timeout error which happens when server times out waiting for 
    /// the client to respond, but not because the client is not responsive.
    /// </summary>
    public class BrokerTimeoutEvent : PubSubEvent<BrokerTimeoutEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the BrokerTimeoutEvent
    /// </summary>
    public class BrokerTimeoutEventArgs
    {
        /// <summary>
        /// The server that timed out while waiting for the client.
        /// </summary>
        public IServer Server { get; set; }
        /// <summary>
        /// The text that describes the timeout.
        /// </summary>
        public String Message { get; set; }
    }
}
