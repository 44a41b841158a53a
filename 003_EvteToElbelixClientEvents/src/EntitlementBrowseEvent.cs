using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the selected tab in the server view should be updated.
    /// </summary>
    public class EntitlementBrowseEvent : PubSubEvent<EntitlementBrowseEventArgs>
    {

    }
 
    /// <summary>
    /// The event argument object of the EntitlementBrowseEvent
    /// </summary>
    public class EntitlementBrowseEventArgs
    {
        /// <summary>
        /// The server whose tab selection should change.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// The entitlement is given as a string, not as an IEntitlement object.
        /// </summary>
        public String Entitlement { get; set; }
     }

}
