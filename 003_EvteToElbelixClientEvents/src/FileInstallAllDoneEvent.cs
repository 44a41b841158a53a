using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that all file installation request has be processed.
    /// </summary>
    public class FileInstallAllDoneEvent : PubSubEvent<FileInstallAllDoneEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the FileInstallAllDoneEvent
    /// </summary>
    public class FileInstallAllDoneEventArgs
    {
        /// <summary>
        /// The server whose file installation requests have all been processed.
        /// </summary>
        public IServer Server { get; set; }
    }
}
