using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the events of managing entitlements and folders.
    /// </summary>
    public class EntitlementFolderUpdateEvent : PubSubEvent<EntitlementFolderUpdateEventArgs>
    {
    }

    /// <summary>
    /// The actions carried by the EntitlementFolderUpdateEvent
    /// </summary>
    public enum EntitlementFolderActions
    {
        /// <summary>
        /// These values say which folder action the event carries. CancelFolder is one of them, so
        /// subscribers should handle it too.
        /// </summary>
        AddFolder,
        DeleteFolder,
        CancelFolder,
        EditFolder,
    }

    /// <summary>
    /// The event argument object of the EntitlementFolderUpdateEvent
    /// </summary>
    public class EntitlementFolderUpdateEventArgs
    {
        /// <summary>
        /// The name of the folder that the action applies to.
        /// </summary>
        public string EntitlementFolderName { get; set; }

        public EntitlementFolderActions ActionType { get; set; }
    }
}
