using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate all the icons associated with the entitlements are ready to use.
    /// </summary>
    public class EntitlementIconsReadyEvent : PubSubEvent<IServer>
    {
    }
}
