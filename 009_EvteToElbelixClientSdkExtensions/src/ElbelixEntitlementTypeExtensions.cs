/*
 * Converts entitlement types between the SDK and contract enums in both directions.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixEntitlementTypeExtensions
    {
        public static EntitlementType ToEntitlementType(this ElbelixEntitlementType type)
        {
            // Only Desktop and Application are recognized; other SDK values become the contract's
            // Unknown.
            return type switch
            {
                ElbelixEntitlementType.Desktop => EntitlementType.Desktop,
                ElbelixEntitlementType.Application => EntitlementType.Application,
                _ => EntitlementType.Unknown
            };
        }

        public static ElbelixEntitlementType ToElbelixEntitlementType(this EntitlementType type)
        {
            // The SDK side has no Unknown, so contract Unknown and any other unmatched value
            // become Desktop; Unknown therefore does not survive a round trip.
            return type switch
            {
                EntitlementType.Desktop => ElbelixEntitlementType.Desktop,
                EntitlementType.Application => ElbelixEntitlementType.Application,
                _ => ElbelixEntitlementType.Desktop
            };
        }
    }
}
