/*
 * Launches the entitlement named by Entitlement on a server, guided by optional parametric
 * preference data. Execute first revokes the one-time address. Then it finds the entitlement: with
 * a TitanVersion it requires one, otherwise it looks it up by name. If found and not handed off,
 * it applies the redirect URL, file paths, command line and machine name, shows the client and
 * requests the launch. False is returned only when no entitlement is found and the shadow-session
 * retry does not apply.
 */
using EvteTo.Elbelix.Client.Contracts;
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.Models.Requests
{
    public class EntitlementLaunchRequest : IEntitlementAction
    {
        private IServerService serverService { get; set; }

        public string Entitlement { get; set; }

        public IParametricPreference ParametricPreference { get; set; }

        public bool HighPriority { get; set; }

        /// <summary>
        /// When set, a failed plain name lookup is followed by a pattern-based lookup.
        /// </summary>
        public bool CanHandleMultiVMs;

        /// <summary>
        /// Url and FilePaths are both null whenever ParametricPreference is null.
        /// </summary>
        public string Url => ParametricPreference?.Url;

        public IList<string> FilePaths => ParametricPreference?.FilePaths;

        public EntitlementLaunchRequest( IServerService serverService )
        {
            this.serverService = serverService;
        }

        public bool Execute( IServer server )
        {
            // Revoke one time address.
            server.RevokeOta( ParametricPreference?.Ota );

            IEntitlement entitlement;
            // Taken before entitlement.SamlArtifact is set from the preference further down. This
            // copy is what the server receives as its SAML artifact just before the launch
            // request.
            var samlArt = ParametricPreference?.SAMLart?.Copy();
            if ( !string.IsNullOrEmpty( ParametricPreference?.TitanVersion ) )
            {
                // A non-null AppProtocol marks the entitlement to require as an application,
                // otherwise it is a desktop.
                var type = ParametricPreference?.AppProtocol != null
                    ? EntitlementType.Application
                    : EntitlementType.Desktop;
                entitlement = server.RequireEntitlement( Entitlement, ParametricPreference?.DisplayName, type );
            }
            else
            {
                entitlement = server.LookupEntitlement( Entitlement );
                if (entitlement == null && CanHandleMultiVMs )
                {
                    // The pattern matches a leading parenthesised prefix followed by a space, such
                    // as "(pool1) ". How it is used to match names is up to
                    // LookupEntitlementwithPattern.
                    entitlement = server.LookupEntitlementwithPattern( Entitlement, "(^\\([^()]+\\) )");
                }
            }

            if ( entitlement == null )
            {
                // A missing entitlement is retried only for URI-launched shadow sessions. On the
                // first miss, this request goes back to the server, the name is recorded, a forced
                // refresh is requested and true is returned. On a second miss for the same name,
                // the record is removed and the call falls through to fail.
                if ( ParametricPreference?.ParametricType == ParametricType.URI )
                {
                    if (ParametricPreference?.IsShadowSession ?? false)
                    {
                        if ( !server.ContainsShadowSession( Entitlement ) )
                        {
                            server.RequestEntitlementAction( this );
                            server.AddShadowSession( Entitlement );
                            server.RequestRefreshLaunchItemList( true );

                            return true;
                        }
                        else
                        {
                            server.RemoveShadowSession( Entitlement );
                        }
                    }
                }

                ParametricPreference?.ClearSensitiveInfo();
                return false;
            }

            // When the service takes over the launch, nothing is launched here and the call still
            // counts as a success.
            if ( serverService.Handoff( server, ParametricPreference ) )
            {
                ParametricPreference?.ClearSensitiveInfo();
                return true;
            }

            entitlement.SamlArtifact = ParametricPreference?.SAMLart;
            entitlement.LaunchContext = ParametricPreference?.LaunchContext;

            // A desktop that already has a session is switched to rather than launched, and a
            // non-blank URL is added to that session. Without a session, any non-null URL, even a
            // blank one, is attached to the entitlement for the new launch.
            if ( !entitlement.IsApplication )
            {
                var session = server.LookupSession( entitlement.Id );
                if ( session != null )
                {
                    if (!string.IsNullOrWhiteSpace( Url ) )
                    {
                        session.AddRedirectUrl( Url );
                    }

                    session.SwitchTo();
                    return true;
                }
                else if ( Url != null )
                {
                    entitlement.AddRedirectUrl( Url );
                }
            }
            else
            {
                if ( FilePaths != null )
                {
                    entitlement.SetFilePathList( FilePaths );
                }

                if ( Url != null )
                {
                    entitlement.AddRedirectUrl( Url );
                }

                if ( !string.IsNullOrWhiteSpace( ParametricPreference?.AppCmdLine ) )
                {
                    entitlement.SetAppCommandLine( ParametricPreference?.AppCmdLine );
                }
            }

            if ( !string.IsNullOrWhiteSpace( ParametricPreference?.MachineName )  )
            {
                entitlement.SetMachineName( ParametricPreference?.MachineName );
            }

            serverService.ShowClient();

            // Use the SAML artifact from the parametric preferences to
            // authenticate with the View server if it is available.
            server.SamlArtifact = samlArt;
            // On this path the preference is passed on with its sensitive data still in place.
            server.RequestLaunch( entitlement, ParametricPreference );
            return true;
        }
    }
}
