namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// Explicit values, so stored or passed numbers stay stable if members move.
    /// </summary>
    public enum InstallFileFlag
    {
        SessionPluginFile = 0,      // The file is only needed for running a session.
        CommonInstallationFile = 1,  // This file is common for both running session and USB.
    }
}
