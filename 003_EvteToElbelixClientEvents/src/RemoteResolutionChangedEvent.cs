using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the resolution has changed on the remote desktop or app session and we need to update the view.
    /// </summary>
    public class RemoteResolutionChangedEvent : PubSubEvent<RemoteResolutionChangedEventArgs>
    {

    }


    /// <summary>
    /// The event argument object of the RemoteResolutionChangedEvent
    /// </summary>
    public class RemoteResolutionChangedEventArgs
    {
        /// <summary>
        /// The entitlement whose remote resolution changed.
        /// </summary>
        public IEntitlement Entitlement { get; set; }
        /// <summary>
        /// The new remote width and height that the view should match.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
    }



}
