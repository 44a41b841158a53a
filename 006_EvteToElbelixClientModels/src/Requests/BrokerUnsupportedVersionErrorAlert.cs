/*
 * Server action that, when invoked, publishes a BrokerUnsupportedVersionErrorEvent with the server
 * and the message given at construction. Both the entitlement action and the parametric preference
 * are always null, and Invoke reports success with true.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    internal class BrokerUnsupportedVersionErrorAlert : IServerAction
    {
        private readonly IEventAggregator eventAggregator;

        public IServer Server { get; private set; }

        public IEntitlementAction EntitlementAction { get => null; }

        public IParametricPreference ParametricPreference { get => null; }

        public string Message { get; private set; }

        public bool Invoke()
        {
            eventAggregator.GetEvent<BrokerUnsupportedVersionErrorEvent>().Publish( new BrokerUnsupportedVersionErrorEventArgs() {
                Server = this.Server,
                Message = Message
            } );

            return true;
        }

        public BrokerUnsupportedVersionErrorAlert(IServer server, IEventAggregator eventAggregator
            , string message)
        {
            this.eventAggregator = eventAggregator;
            this.Server = server;
            Message = message;
        }
    }
}
