/*
 * Payloadless Prism event; its empty constructor adds nothing beyond the default one.
 */
using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    public class MainWindowInitializedEvent : PubSubEvent
    {
        public MainWindowInitializedEvent()
        {
        }
    }
}
