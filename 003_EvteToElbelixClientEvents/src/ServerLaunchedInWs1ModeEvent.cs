/*
 * Prism pub-sub event whose only payload is a single bool value.
 */
using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    public class ServerLaunchedInWs1ModeEvent : PubSubEvent<bool>
    {
    }
}
