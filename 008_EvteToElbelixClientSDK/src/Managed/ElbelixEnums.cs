/*
 * SDK enums that the callers use and no SDK file declared. Where the program's contracts have the
 * same enum, the members and values are the same as there (the SDK's other enums and the
 * contracts share names that way); the others have the members the callers name.
 */
namespace EvteTo.Elbelix.Client.SDK
{
    public enum ElbelixBeltanoServiceStatus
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

    public enum ElbelixMicrophoneDeviceOption
    {
        All,
        Default,
        Preferred
    }

    /// <summary>Same values as the printer redirection policy.</summary>
    public enum ElbelixPrinterRedirOption
    {
        AllPrinters,
        NonePrinter,
        OnlyDefaultPrinter,
        OnlySelectedPrinters
    }

    public enum ElbelixProtocolCertificateMode
    {
        Thumbprint,
        Thumbprint_or_PKI,
        Thumbprint_and_PKI,
        PKI
    }

    public enum ElbelixEntitlementConnectionState
    {
        Unknown,
        Disconnected,
        Connected
    }

    public enum ElbelixSource
    {
        Default,
        W365
    }

    public enum ElbelixStorageDriveState
    {
        Unshared,
        Shared,
        Sharing,
        Unsharing,
        UsedByAnotherSession,
        UsedByAnotherProcess,
        UsedByFolderRedirection,
        Unsupported,
        AccessDenied
    }

    public enum ElbelixStorageDriveSessionState
    {
        Initializing,
        Ready,
        NotAvailable,
        Disabled
    }

    /// <summary>Same values as the installation file flag of the contracts.</summary>
    public enum ElbelixInstallFileFlag
    {
        SessionPluginFile,
        CommonInstallationFile
    }

    /// <summary>Ranked from best to worst; the callers compare the numbers.</summary>
    public enum ElbelixNetworkQuality
    {
        ELBELIX_NETWORK_QUALITY_EXCELLENT,
        ELBELIX_NETWORK_QUALITY_GOOD,
        ELBELIX_NETWORK_QUALITY_POOR
    }

    public enum ElbelixSessionDisconnectedReason
    {
        ELBELIX_SESSION_DISCONNECTED_REASON_UNKNOWN,
        ELBELIX_SESSION_DISCONNECTED_REASON_STOLEN
    }
}
