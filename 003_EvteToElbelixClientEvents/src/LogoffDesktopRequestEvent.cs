using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user has requested a log off of a desktop session so the client must attempt to call the log off operation.
    /// </summary>
    public class LogoffDesktopRequestEvent : PubSubEvent<LogoffDesktopRequestEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the LogoffDesktopRequestEvent
    /// </summary>
    public class LogoffDesktopRequestEventArgs
    {
        /// <summary>
        /// The server and the entitlement id of the desktop to log off.
        /// </summary>
        public IServer Server;
        public string EntitlementId;
    }
}
