using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that there was an error during authentication.
    /// </summary>
    public class ServerAuthenticationFailedEvent : PubSubEvent<ServerAuthenticationFailedEventArgs>
    {
    }



    /// <summary>
    /// The event argument object of the ServerAuthenticationFailedEvent
    /// </summary>
    public class ServerAuthenticationFailedEventArgs
    {
        /// <summary>
        /// The server where authentication failed.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// The text that describes the authentication error.
        /// </summary>
        public String Error { get; set; }
    }
}
