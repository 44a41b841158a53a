using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that an idle timeout has occurred.
    /// </summary>
    public class IdleTimeoutEvent : PubSubEvent<IServer>
    {

    }
}
