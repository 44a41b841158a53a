using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that all further data associated with entitlements has been requested and should be available. 
    /// </summary>
    public class EntitlementPostLoadedEvent: PubSubEvent<IServer>
    {
    }
}
