/*
 * Unlocks a desktop using the session GUID, ticket and SAML artifact from the parametric
 * preference, then clears that preference's sensitive data. If a session exists for Entitlement,
 * it is switched to. The result is always true.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    public class EntitlementUnlockRequest : IEntitlementAction
    {
        public string Entitlement { get; set; }

        public IParametricPreference ParametricPreference { get; set; }

        public bool Execute( IServer server )
        {
            server.UnlockDesktop( ParametricPreference?.SessionGUID,
                ParametricPreference?.Ticket,
                ParametricPreference?.SAMLart );

            ParametricPreference?.ClearSensitiveInfo();

            var session = server.LookupSession( this.Entitlement );
            if ( session != null )
            {
                session.SwitchTo();
            }

            return true;
        }
    }
}
