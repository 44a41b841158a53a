using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has requested a restart of a desktop session so the client must attempt to call the restart operation.
    /// </summary>
    public class RestartDesktopRequestEvent : PubSubEvent<RestartDesktopRequestEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the RestartDesktopRequestEvent
    /// </summary>
    public class RestartDesktopRequestEventArgs
    {
        /// <summary>
        /// The server and the entitlement id of the desktop to restart.
        /// </summary>
        public IServer Server;
        public string EntitlementId;
    }
}
