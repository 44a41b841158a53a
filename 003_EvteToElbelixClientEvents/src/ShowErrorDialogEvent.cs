/*
 * Prism event whose argument bundles an ErrorTypes value, the related server and a message string,
 * all plain settable properties with no checks.
 */
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    public class ShowErrorDialogEvent : PubSubEvent<ShowErrorDialogEventArgs>
    {
    }

    public class ShowErrorDialogEventArgs
    {
        public ErrorTypes ErrorType { get; set; }
        public IServer Server { get; set; }
        public string ErrorMessage { get; set; }
    }
}
