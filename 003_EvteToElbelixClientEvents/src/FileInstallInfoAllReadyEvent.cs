using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that all file installation information was acquired.
    /// </summary>
    public class FileInstallInfoAllReadyEvent : PubSubEvent<FileInstallInfoAllReadyEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the FileInstallInfoAllReadyEvent
    /// </summary>
    public class FileInstallInfoAllReadyEventArgs
    {
        /// <summary>
        /// The server for which all file installation information is ready.
        /// </summary>
        public IServer Server { get; set; }
    }

}
