using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that there is a new version available.
    /// </summary>
    public class NewVersionAvailableEvent : PubSubEvent<INewVersionInfo>
    {
    }
}
