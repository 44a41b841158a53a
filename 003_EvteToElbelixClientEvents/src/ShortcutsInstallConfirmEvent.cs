using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the SaaS application icon registration job has been trigger and we should request user confirmation
    /// </summary>
    public class ShortcutsInstallConfirmEvent : PubSubEvent<IServer>
    {

    }
}
