using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the idle timeout is approaching and a warning should be displayed.
    /// </summary>
    public class IdleTimeoutWarningEvent : PubSubEvent<IdleTimeoutWarningEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the IdleTimeoutWarningEvent
    /// </summary>
    public class IdleTimeoutWarningEventArgs
    {
        public IServer Server { get; set; }

        /// <summary>
        /// How long before the idle timeout the prompt appears, as a signed 32-bit value.
        /// </summary>
        public Int32 PromptTimeBeforeIdleTimeout { get; set; }
    }
}
