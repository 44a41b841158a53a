using System.Linq;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the App is starting to load all the entitlements from a server.
    /// </summary>
    public class EntitlementLoadingEvent: PubSubEvent<IServer>
    {
    }
}
