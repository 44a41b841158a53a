/*
 * Plain settable data holder that pairs a server with an entitlement string; it is not itself an
 * event.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    public class ServerLaunchEventArgs
    {
        public IServer Server { get; set; }
        public string Entitlement { get; set; }
    }
}
