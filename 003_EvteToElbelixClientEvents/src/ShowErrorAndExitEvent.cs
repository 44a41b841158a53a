/*
 * Prism event that carries an argument object whose one settable property holds an error string.
 */
using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    public class ShowErrorAndExitEvent : PubSubEvent<ShowErrorAndExitEventArgs>
    {

    }

    public class ShowErrorAndExitEventArgs
    {
        public string Error { get; set; }
    }
}
