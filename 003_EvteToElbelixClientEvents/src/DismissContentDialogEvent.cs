/*
 * Declares a payloadless Prism pub-sub event, so subscribers receive only the bare notification.
 */
using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    public class DismissContentDialogEvent : PubSubEvent
    {
    }
}
