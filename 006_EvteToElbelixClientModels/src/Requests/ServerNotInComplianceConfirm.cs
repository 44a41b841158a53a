/*
 * Server action that, when invoked, publishes a NotInComplianceErrorEvent with the stored error
 * text as ErrorMessage along with the server, then returns true.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    internal class ServerNotInComplianceConfirm : IServerAction
    {
        private readonly IEventAggregator eventAggregator;

        public IServer Server { get; private set; }

        public IEntitlementAction EntitlementAction { get => null; }

        public IParametricPreference ParametricPreference { get => null; }

        private string error;

        public bool Invoke()
        {
            eventAggregator.GetEvent<NotInComplianceErrorEvent>().Publish( new NotInComplianceErrorEventArgs() {
                ErrorMessage = error,
                Server = this.Server
            } );

            return true;
        }

        /// <summary>
        /// The error string comes second here, before the event aggregator, unlike the message
        /// parameter of the similar confirm actions.
        /// </summary>
        public ServerNotInComplianceConfirm(IServer server, string error, IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            this.error = error;
            this.Server = server;
        }
    }
}
