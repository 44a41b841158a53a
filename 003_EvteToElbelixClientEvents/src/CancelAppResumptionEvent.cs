using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the user to cancel the app resumption
    /// </summary>
    public class CancelAppResumptionEvent : PubSubEvent<IServer>
    {

    }
}
