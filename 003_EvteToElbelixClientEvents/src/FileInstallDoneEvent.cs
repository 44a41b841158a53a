using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that a file installation task has completed.
    /// </summary>
    public class FileInstallDoneEvent : PubSubEvent<FileInstallDoneEventArgs>
    {
    }

    /// <summary>
    /// The event argument object of the FileInstallDoneEvent
    /// </summary>
    public class FileInstallDoneEventArgs
    {
        /// <summary>
        /// Info describes the installation that has just completed.
        /// </summary>
        public IInstallationInfo Info { get; set; }
        public IServer Server { get; set; }
    }
}
