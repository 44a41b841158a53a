using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the connection to a server has failed.
    /// </summary>
    public class ServerConnetionFailedEvent : PubSubEvent<ConnectionFailedEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the ServerConnetionFailedEvent
    /// </summary>
    public class ConnectionFailedEventArgs
    {
        /// <summary>
        /// The server whose connection failed.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// The text that describes the connection error.
        /// </summary>
        public String Error { get; set; }

    }
}
