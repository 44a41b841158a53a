using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the server has been successfully unlocked when using a locked smart card.
    /// </summary>
    public class ServerUnlockedEvent : PubSubEvent<IServer>
    {
    }
}
