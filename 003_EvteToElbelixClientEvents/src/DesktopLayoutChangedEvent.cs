using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the desktop layout has changed and we need to update the view.
    /// </summary>
    public class DesktopLayoutChangedEvent : PubSubEvent<DesktopLayoutChangedEventArgs> 
    {
    }


    /// <summary>
    /// The event argument object of the DesktopLayoutChangedEvent
    /// </summary>
    public class DesktopLayoutChangedEventArgs
    {
        /// <summary>
        /// The entitlement whose desktop layout changed.
        /// </summary>
        public IEntitlement Entitlement { get; set; }
        public DesktopLayout DesktopLayout { get; set; }
        /// <summary>
        /// The custom width and height go with the layout value above.
        /// </summary>
        public int CustomWidth { get; set; }
        public int CustomHeight { get; set; }
    }

}
