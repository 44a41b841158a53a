using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the user to start the app resumption
    /// </summary>
    public class StartAppResumptionEvent : PubSubEvent<IServer>
    {
    }
}
