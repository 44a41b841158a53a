using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the server is unlocking.
    /// </summary>
    public class ServerUnlockingEvent : PubSubEvent<IServer>
    {

    }
}
