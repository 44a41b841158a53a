/*
 * Service states: Error is -1, Stopped is 1, and later members count up to Paused at 7.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public enum BeltanoServiceStatus
    {
        Error = -1,
        Stopped = 1,
        StartPending,
        StopPending,
        Running,
        ContinuePending,
        PausePending,
        Paused
    }
}
