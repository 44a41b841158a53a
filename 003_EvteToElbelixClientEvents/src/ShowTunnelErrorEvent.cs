/*
 * Prism event whose argument carries a server, a message string and an ExitCode value; the
 * properties are settable and unchecked, so unset server and message stay null.
 */
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    public class ShowTunnelErrorEvent : PubSubEvent<ShowTunnelErrorEventArgs>
    {
    }

    public class ShowTunnelErrorEventArgs
    {
        public IServer Server { get; set; }
        public string ErrorMessage { get; set; }
        public ExitCode ErrorCode { get; set; }
    }
}
