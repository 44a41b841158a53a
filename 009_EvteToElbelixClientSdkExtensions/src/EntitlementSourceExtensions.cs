/*
 * Translates the SDK's entitlement source enum into the contract EntitlementSource.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;


namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class EntitlementSourceExtensions
    {
        public static EntitlementSource ToSource(this ElbelixSource source)
        {
            // Default and W365 map by name; any other source is reported as Default.
            return source switch
            {
                ElbelixSource.Default => EntitlementSource.Default,
                ElbelixSource.W365 => EntitlementSource.W365,
                _ => EntitlementSource.Default
            };
        }
    }
}
