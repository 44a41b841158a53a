using System.Linq;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the smartcard has been removed from the client machine.
    /// </summary>
    public class SmartCardRemovedEvent : PubSubEvent<IServer>
    {
    }
}
