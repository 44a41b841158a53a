/*
 * Pre-launches application sessions one at a time. Prepare runs only if the server allows
 * pre-launch. It takes a snapshot of the server's entitlements that are application sessions, can
 * pre-launch and are not yet connected. Each Handle call takes the first pending item, asks the
 * server to pre-launch it and returns true. Once the list is empty, Handle marks the handler done,
 * drops the list and returns false.
 */
using EvteTo.Elbelix.Client.Contracts;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;

namespace EvteTo.Elbelix.Client.Models.EntitlementActionSchedule
{
    public class AutoPreLaunchHandler : EnforcedLaunchHandler
    {
        private IList<IEntitlement> pendingItems;

        public AutoPreLaunchHandler( ILogger logger, IServer server, IServerService serverService):
            base( logger, server, serverService )
        {
        }

        protected override void Prepare()
        {
            if ( !server.IsPreLaunchAllowed )
            {
                logger.LogInformation( "AutoPreLaunchHandler: Will not pre-launch for unqualified launch modes." );
                return;
            }

            // The list is built only once per run. A later Prepare keeps the remaining items
            // instead of reading the entitlements again, until Handle sets the list back to null.
            if (pendingItems == null)
            {
                pendingItems = server.GetEntitlements().Where(
                    item => item.IsApplicationSession
                    && item.CanPreLaunch
                    && item.ConnectionState != EntitlementConnectionState.Connected ).ToList();

                logger.LogInformation( $"AutoPreLaunchHandler: Will pre-launch { pendingItems.Count } application sessions." );
            }
        }

        protected override bool Handle()
        {
            if (pendingItems?.Count > 0)
            {
                var item = pendingItems[0];
                pendingItems.RemoveAt( 0 );

                logger.LogInformation( $"AutoPreLaunchHandler: Will pre-launch session '{ item.Id }'." );
                server.RequestPreLaunch( item );

                return true;
            }

            // Reached when the list is empty or was never built because pre-launch is not allowed.
            // Cancel only clears the list, so the next Handle also ends up here.
            IsDone = true;
            pendingItems = null;

            return false;
        }

        public override void Cancel(bool isReAuthentication = false)
        {
            base.Cancel(false);

            pendingItems?.Clear();
        }
    }
}
