using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that we need to show the server home view.
    /// </summary>
    public class ShowServerHomeEvent : PubSubEvent<IServer>
    {
    }
}
