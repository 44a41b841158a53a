using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event indicates that the user has decided to cancel the launch process.
    /// </summary>
    public class EntitlementLaunchCancelledEvent : PubSubEvent<IServer>
    {
    }
}
