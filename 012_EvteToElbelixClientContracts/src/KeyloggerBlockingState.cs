/*
 * Feature states from Unsupported 0 to OnButSelfProtectUnsupported 10, including transitional and
 * restart-needed variants.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public enum KeyloggerBlockingState
    {
        Unsupported,
        On,
        Off,
        TurningOn,
        TurningOff,
        OnButRestartNeeded,
        TurningOffAndRestartNeeded,
        Error,
        IncorrectOnState,
        IncorrectOffState,
        OnButSelfProtectUnsupported
    }
}
