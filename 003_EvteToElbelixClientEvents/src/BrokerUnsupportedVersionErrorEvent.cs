using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate error when connecting to server with blast protocol 
    /// but the server does not meet the minimum version requirement.
    /// </summary>
    public class BrokerUnsupportedVersionErrorEvent : PubSubEvent<BrokerUnsupportedVersionErrorEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the BrokerUnsupportedVersionErrorEvent
    /// </summary>
    public class BrokerUnsupportedVersionErrorEventArgs
    {
        /// <summary>
        /// The server that does not meet the minimum version.
        /// </summary>
        public IServer Server { get; set; }
        /// <summary>
        /// The text that describes why the server version is not supported.
        /// </summary>
        public String Message { get; set; }
    }

}
