using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    //Events are public
    /// <summary>
    /// The event to indicate that the user has logged into a server.
    /// </summary>
    public class ServerLoggedInEvent : PubSubEvent<IServer>
    {
    }
}
