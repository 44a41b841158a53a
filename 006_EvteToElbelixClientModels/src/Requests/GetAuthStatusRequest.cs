/*
 * Entitlement action with no target entitlement that asks the server for its authentication status
 * and reports success.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    public class GetAuthStatusRequest : IEntitlementAction
    {
        public string Entitlement => null;

        public bool Execute( IServer server )
        {
            server.RequestGetAuthStatus();
            return true;
        }
    }
}
