/*
 * Translates an entitlement's connection state from the SDK enum to the contract enum.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixEntitlementConnectionStateExtensions
    {
        public static EntitlementConnectionState ToConnectionState(this ElbelixEntitlementConnectionState state)
        {
            // Unknown, Disconnected and Connected map by name; any other value is folded into
            // Unknown instead of raising an error.
            return state switch
            {
                ElbelixEntitlementConnectionState.Unknown => EntitlementConnectionState.Unknown,
                ElbelixEntitlementConnectionState.Disconnected => EntitlementConnectionState.Disconnected,
                ElbelixEntitlementConnectionState.Connected => EntitlementConnectionState.Connected,
                _ => EntitlementConnectionState.Unknown
            };
        }
    }
}
