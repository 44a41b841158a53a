/*
 * Translates the SDK's auto-update progress stage into the contract enum used elsewhere in the
 * client.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class AutoUpdateActionExtensions
    {
        public static AutoUpdateAction ToAutoUpdateAction(this ElbelixAutoUpdateAction action)
        {
            // The four stages map one-to-one by name; an unrecognized stage is reported as
            // Downloading, the first stage listed.
            return action switch
            {
                ElbelixAutoUpdateAction.Downloading =>
                    AutoUpdateAction.Downloading,
                ElbelixAutoUpdateAction.Verifying =>
                    AutoUpdateAction.Verifying,
                ElbelixAutoUpdateAction.Extracting =>
                    AutoUpdateAction.Extracting,
                ElbelixAutoUpdateAction.Installing =>
                    AutoUpdateAction.Installing,
                _ => AutoUpdateAction.Downloading
            };
        }
    }
}
