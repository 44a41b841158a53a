using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the application list view is to be displayed for the specified server.
    /// </summary>
    public class OpenApplicationsEvent : PubSubEvent<IServer>
    {
    }
}
