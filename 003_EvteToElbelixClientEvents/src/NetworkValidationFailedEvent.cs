using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate network validation failed.
    /// </summary>
    public class NetworkValidationFailedEvent : PubSubEvent<NetworkValidationFailedEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the NetworkValidationFailedEvent
    /// </summary>
    public class NetworkValidationFailedEventArgs
    {
        /// <summary>
        /// The server whose network validation failed.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// The text that describes the validation failure.
        /// </summary>
        public String Message { get; set; }
    }
}
