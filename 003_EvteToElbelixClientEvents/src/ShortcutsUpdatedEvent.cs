using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the SaaS application icon registration status has been updated
    /// </summary>
    public class ShortcutsUpdatedEvent : PubSubEvent<ShortcutsUpdatedEventArgs>
    {     
    }

    /// <summary>
    /// The event argument object of the ShortcutsUpdatedEvent
    /// </summary>
    public class ShortcutsUpdatedEventArgs
    {
        /// <summary>
        /// The server whose shortcut registration status changed.
        /// </summary>
        public IServer Server { get; set; }
        /// <summary>
        /// True when the shortcuts are now installed.
        /// </summary>
        public bool IsInstalled { get; set; }
    }
}
