using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate error when try to launch entitlement but the entitlement could not be found.
    /// </summary>
    public class EntitlementNotFoundEvent : PubSubEvent
    {
    }
}
