/*
 * Payloadless Prism pub-sub event whose subscribers get a bare notification with no arguments.
 */
using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    public class ProcessIdentityQuitEvent : PubSubEvent
    {
    }
}
