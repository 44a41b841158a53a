using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that it is time to update the list of entitlements since there is something changed on the server.
    /// Server will also subscribe to this event and query the server.
    /// </summary>
    public class EntitlementRefreshEvent:PubSubEvent<IServer>
    {
    }
}
