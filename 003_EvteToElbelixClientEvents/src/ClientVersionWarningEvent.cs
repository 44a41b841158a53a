using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate a warning about the client version
    /// </summary>
    public class ClientVersionWarningEvent : PubSubEvent<ClientVersionWarningEventArgs>
    {

    }

    /// <summary>
    /// The event argument object of the ClientVersionWarningEvent
    /// </summary>
    public class ClientVersionWarningEventArgs
    {
        /// <summary>
        /// The server that raised the client version warning.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// Title and warning text are kept apart so the view can lay them out separately.
        /// </summary>
        public string Title { get; set; }

        public string Warning { get; set; }
    }
}
