using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the DPI has changed on the remote and we need to update the view.
    /// </summary>
    public class RemoteDpiScalingChangedEvent: PubSubEvent<RemoteDpiScalingChangedEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the RemoteDpiScalingChangedEvent
    /// </summary>
    public class RemoteDpiScalingChangedEventArgs
    { 
        /// <summary>
        /// The entitlement whose remote DPI changed.
        /// </summary>
        public IEntitlement Entitlement { get; set; }
        /// <summary>
        /// The new DPI value that the view should use to rescale.
        /// </summary>
        public int DPI { get; set; }
    }

}
