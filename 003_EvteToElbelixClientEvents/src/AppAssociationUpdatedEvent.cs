using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the application association status has been updated
    /// </summary>
    public class AppAssociationUpdatedEvent : PubSubEvent<AppAssociationUpdatedEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the AppAssociationUpdatedEvent
    /// </summary>
    public class AppAssociationUpdatedEventArgs
    {
        /// <summary>
        /// The server whose application association status changed.
        /// </summary>
        public IServer Server { get; set; }
        /// <summary>
        /// True when the association is now registered.
        /// </summary>
        public bool IsRegistered { get; set; }
    }
}
