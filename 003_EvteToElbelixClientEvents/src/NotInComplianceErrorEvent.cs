using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that an attempt to launch an entitlement has not complied with a system policy
    /// </summary>
    public class NotInComplianceErrorEvent : PubSubEvent<NotInComplianceErrorEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the NotInComplianceErrorEvent
    /// </summary>
    public class NotInComplianceErrorEventArgs
    {
        /// <summary>
        /// The server and the text of the compliance error. These are plain public fields.
        /// </summary>
        public IServer Server;
        public string ErrorMessage;
    }
}
