using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that something went wrong while attempting to prelaunch.
    /// </summary>
    public class PrelaunchFailedEvent : PubSubEvent<PrelaunchFailedEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the PrelaunchFailedEvent
    /// </summary>
    public class PrelaunchFailedEventArgs
    {
        /// <summary>
        /// The server and the text of the prelaunch error. These are plain public fields.
        /// </summary>
        public IServer Server;
        public string ErrorMessage;
    }
}
