/*
 * Server action that, when invoked, publishes a NetworkValidationFailedEvent carrying the server
 * and the message given at construction. Its entitlement action and parametric preference are
 * always null, and Invoke returns true after publishing.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    internal class NetworkValidationFailedConfirm : IServerAction
    {
        private readonly IEventAggregator eventAggregator;

        public IServer Server { get; private set; }

        public IEntitlementAction EntitlementAction { get => null; }

        public IParametricPreference ParametricPreference { get => null; }

        public string Message { get; private set; }

        public bool Invoke()
        {
            eventAggregator.GetEvent<NetworkValidationFailedEvent>().Publish( new NetworkValidationFailedEventArgs() {
                Server = this.Server,
                Message = Message
            } );

            return true;
        }

        public NetworkValidationFailedConfirm( IServer server, IEventAggregator eventAggregator
            , string message)
        {
            this.eventAggregator = eventAggregator;
            this.Server = server;
            Message = message;
        }
    }
}
