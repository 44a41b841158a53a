/*
 * Entitlement action with no target entitlement that asks the server to refresh its launch item
 * list and then reports success.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    public class EntitlementRefreshRequest : IEntitlementAction
    {
        public bool Forcibly { get; private set; }

        public string Entitlement => null;

        public EntitlementRefreshRequest(bool forcibly)
        {
            Forcibly = forcibly;
        }

        public bool Execute( IServer server )
        {
            server.RefreshLaunchItemList();
            return true;
        }
    }
}
