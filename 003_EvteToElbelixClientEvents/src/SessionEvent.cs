/*
 * Defines two Prism PubSubEvent types that each deliver an ISession payload to their subscribers.
 */
using Prism.Events;

using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    public class SessionMinimizeRequestedEvent : PubSubEvent<ISession>
    {
    }

    public class SessionSwitchedToEvent : PubSubEvent<ISession>
    {
    }
}
