using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event indicates that is is time to try launching an entitlement again.
    /// </summary>
    public class EntitlementLaunchRetryEvent : PubSubEvent<EntitlementLaunchRetryEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the EntitlementLaunchRetryEvent
    /// </summary>
    public class EntitlementLaunchRetryEventArgs
    {
        /// <summary>
        /// The entitlement is named by id, not passed as an object.
        /// </summary>
        public String EntitlementId { get; set; }
        /// <summary>
        /// The timeout is unsigned, so it can never be negative.
        /// </summary>
        public uint RetryTimeoutSeconds { get; set; }
        public IServer Server { get; set; }
    }
}
