using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has requested a reset of a desktop session so the client must attempt to call the reset operation.
    /// </summary>
    public class ResetDesktopRequestEvent : PubSubEvent<ResetDesktopRequestEventArgs>
    {

    }


    /// <summary>
    /// The event argument object of the ResetDesktopRequestEvent
    /// </summary>
    public class ResetDesktopRequestEventArgs
    {
        /// <summary>
        /// The server and the entitlement id of the desktop to reset.
        /// </summary>
        public IServer Server;
        public string EntitlementId;
    }
}
