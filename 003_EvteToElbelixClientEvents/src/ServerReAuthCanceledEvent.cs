using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has cancelled the re-login for authentication and this signals the server to back to the server home view.
    /// </summary>
    public class ServerReAuthCanceledEvent : PubSubEvent<IServer>
    {

    }
}
