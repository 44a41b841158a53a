using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that there was a failure to launch an entitlement.
    /// </summary>
    public class LaunchFailedEvent : PubSubEvent<LaunchFailedEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the LaunchFailedEvent
    /// </summary>
    public class LaunchFailedEventArgs
    {
        /// <summary>
        /// These are public fields, not properties, so data binding that needs properties won't see
        /// them.
        /// </summary>
        public IServer Server;
        public string ErrorMessage;
    }
}
