using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the events of any entitlement have been changed displayed icon.
    /// UI/Servers will subscribe this event.
    /// </summary> 
    public class EntitlementRequestEvent : PubSubEvent<IServer>
    {
    }
}
