using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class AutoUpdateActionExtensions
    {
        public static AutoUpdateAction ToAutoUpdateAction(this ElbelixAutoUpdateAction action)
        {
            return action switch
            {
                ElbelixAutoUpdateAction.None =>
                    AutoUpdateAction.None,
                ElbelixAutoUpdateAction.Latest =>
                    AutoUpdateAction.Latest,
                ElbelixAutoUpdateAction.Previous =>
                    AutoUpdateAction.Previous,
                ElbelixAutoUpdateAction.Unknown =>
                    AutoUpdateAction.Unknown,
                _ => AutoUpdateAction.None
            };
        }
    }
}
