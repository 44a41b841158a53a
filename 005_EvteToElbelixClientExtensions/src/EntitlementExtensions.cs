/*
 * Collects the union of remote protocols across all entitlements, treating a null sequence as
 * empty; the HashSet drops duplicates, so Blast listed by two entitlements appears once.
 */
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class EntitlementExtensions
    {
        public static IEnumerable<RemoteProtocol> GetSupportedProtocols(this IEnumerable<IEntitlement> entitlements)
        {
            var supportedProtocols = new HashSet<RemoteProtocol>();

            foreach (var entitlement in entitlements.OrEmpty())
            {
                foreach (var protocol in entitlement.SupportedProtocols)
                {
                    supportedProtocols.Add(protocol);
                }
            }

            // The set itself is returned, so enumeration order follows the HashSet, not the input
            // order.
            return supportedProtocols;
        }
    }
}
