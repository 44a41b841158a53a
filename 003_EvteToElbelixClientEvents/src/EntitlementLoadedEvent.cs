using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that all the entitlements on a server has been loaded into the app.
    /// </summary>
    public class EntitlementLoadedEvent : PubSubEvent<IServer>
    {
    }
}
