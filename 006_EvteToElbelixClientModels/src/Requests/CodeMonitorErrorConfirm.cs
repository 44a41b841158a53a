/*
 * Server action whose Invoke builds CodeMonitorErrorEventArgs from the server and message given at
 * construction. It publishes them as a CodeMonitorErrorEvent and returns true. It exposes no
 * entitlement action or parametric preference.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    internal class CodeMonitorErrorConfirm : IServerAction
    {
        private readonly IEventAggregator eventAggregator;

        public IServer Server { get; private set; }

        public IEntitlementAction EntitlementAction { get => null; }

        public IParametricPreference ParametricPreference { get => null; }

        public string Message { get; private set; }

        public bool Invoke()
        {
            var args = new CodeMonitorErrorEventArgs()
            {
                Server = this.Server,
                Message = Message
            };

            eventAggregator.GetEvent<CodeMonitorErrorEvent>().Publish( args );

            return true;
        }

        public CodeMonitorErrorConfirm(IServer server, IEventAggregator eventAggregator
            , string message)
        {
            this.eventAggregator = eventAggregator;
            this.Server = server;
            Message = message;
        }
    }
}
