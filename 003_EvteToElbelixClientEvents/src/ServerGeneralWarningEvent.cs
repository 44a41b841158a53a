using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate a general server warning has occurred.
    /// </summary>
    public class ServerGeneralWarningEvent : PubSubEvent<ServerGeneralWarningEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the ServerGeneralWarningEvent
    /// </summary>
    public class ServerGeneralWarningEventArgs
    {
        /// <summary>
        /// The server that raised the warning, with its category and text.
        /// </summary>
        public IServer Server { get; set; }

        public ErrorTypes Kind { get; set; }

        public String Message { get; set; }
    }
}
