/*
 * Translates the SDK's Beltano service status into the contract status enum.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixBeltanoServiceStatusExtension
    {
        public static BeltanoServiceStatus ToBeltanoServiceStatus(this ElbelixBeltanoServiceStatus status)
        {
            // All eight states map to members of the same name, covering running, stopped, paused,
            // error and the four pending transitions; an unrecognized value is reported as Stopped
            // rather than as Error.
            return status switch
            {
                ElbelixBeltanoServiceStatus.Error => BeltanoServiceStatus.Error,
                ElbelixBeltanoServiceStatus.StartPending => BeltanoServiceStatus.StartPending,
                ElbelixBeltanoServiceStatus.StopPending => BeltanoServiceStatus.StopPending,
                ElbelixBeltanoServiceStatus.ContinuePending => BeltanoServiceStatus.ContinuePending,
                ElbelixBeltanoServiceStatus.PausePending => BeltanoServiceStatus.PausePending,
                ElbelixBeltanoServiceStatus.Paused => BeltanoServiceStatus.Paused,
                ElbelixBeltanoServiceStatus.Running => BeltanoServiceStatus.Running,
                ElbelixBeltanoServiceStatus.Stopped => BeltanoServiceStatus.Stopped,
                _ => BeltanoServiceStatus.Stopped
            };
        }
    }
}
