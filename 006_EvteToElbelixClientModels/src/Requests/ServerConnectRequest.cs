/*
 * Server action that hands itself to the server service's RequestConnect. The service can then
 * read the server, the parametric preference and any follow-up entitlement action the caller has
 * set. Invoke returns whatever the service returns.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    public class ServerConnectRequest : IServerAction
    {
        IServerService serverService;

        public IServer Server { get; private set; }

        public IParametricPreference ParametricPreference { get; set; }

        public IEntitlementAction EntitlementAction { get; set; }

        public bool Invoke()
        {
            return serverService.RequestConnect( this );
        }

        public ServerConnectRequest(IServer server, IServerService serverService)
        {
            this.serverService = serverService;
            this.Server = server;
        }
    }
}
