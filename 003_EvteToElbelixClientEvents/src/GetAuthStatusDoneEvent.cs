using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate reading the policy of view.adminConfig.bypassGetAuthStatus.
    /// </summary>
    public class GetAuthStatusDoneEvent : PubSubEvent<IServer>
    {
    }
}
