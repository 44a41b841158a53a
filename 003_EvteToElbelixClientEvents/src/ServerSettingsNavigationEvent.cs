using Prism.Events;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the server setting view is to to displayed.
    /// </summary>
    public class ServerSettingsNavigationEvent : PubSubEvent<NavigationParameters>
    {
    }
}
