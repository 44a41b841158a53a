using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate using code monitor but no code received.
    /// </summary>
    public class CodeMonitorErrorEvent : PubSubEvent<CodeMonitorErrorEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the CodeMonitorErrorEvent
    /// </summary>
    public class CodeMonitorErrorEventArgs
    {
        /// <summary>
        /// The server where no code arrived from the code monitor.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// The text that describes the missing code.
        /// </summary>
        public string Message { get; set; }
    }
}
