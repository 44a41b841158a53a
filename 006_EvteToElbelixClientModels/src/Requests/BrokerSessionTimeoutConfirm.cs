/*
 * Server action that, when invoked, publishes a BrokerTimeoutEvent carrying the server and the
 * message given at construction. It exposes no entitlement action or parametric preference, and
 * Invoke returns true once the event is published.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    internal class BrokerSessionTimeoutConfirm : IServerAction
    {
        private readonly IEventAggregator eventAggregator;

        public IServer Server { get; private set; }

        public IEntitlementAction EntitlementAction { get => null; }

        public IParametricPreference ParametricPreference { get => null; }

        public string Message { get; private set; }

        public bool Invoke()
        {
            eventAggregator.GetEvent<BrokerTimeoutEvent>().Publish( new BrokerTimeoutEventArgs() {
                Server = this.Server,
                Message = Message
            } );

            return true;
        }

        public BrokerSessionTimeoutConfirm(IServer server, IEventAggregator eventAggregator
            , string message)
        {
            this.eventAggregator = eventAggregator;
            this.Server = server;
            Message = message;
        }
    }
}
