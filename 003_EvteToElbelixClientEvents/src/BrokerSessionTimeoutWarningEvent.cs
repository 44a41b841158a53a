using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the approaching of broker session timeout and communicate the warning time to display.
    /// </summary>
    public class BrokerSessionTimeoutWarningEvent: PubSubEvent<BrokerSessionTimeoutWarningEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the BrokerSessionTimeoutWarningEvent
    /// </summary>
    public class BrokerSessionTimeoutWarningEventArgs
    {
        /// <summary>
        /// The server whose broker session is about to time out.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// The warning time to display, passed along as an int.
        /// </summary>
        public int WarningTime { get; set; }

        /// <summary>
        /// The text shown to the user with the warning.
        /// </summary>
        public String WarningMessage { get; set; }
    }
}
