using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the servers should attempt to reset all applications.
    /// </summary>
    public class ResetApplicationsEvent : PubSubEvent<IServer>
    {
    }
}
