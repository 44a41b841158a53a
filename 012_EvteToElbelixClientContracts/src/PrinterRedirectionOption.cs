namespace EvteTo.Elbelix.Client.Contracts
{
    // GPO: SecPrintRedirPolicyID
    public enum PrinterRedirectionOption
    {
        /// <summary>
        /// Values start at 0 and follow in order, matching the stored policy numbers.
        /// </summary>
        AllPrinters = 0,             // All user printers are available in remote applications or desktops.
        NonePrinter,                 // No printer redirection (no printers are available in remote applications or desktops).
        /// <summary>
        /// Default when the policy is not set.
        /// </summary>
        OnlyDefaultPrinter,          // (Default) Only the Client Local Default Printer is redirected.
        /// <summary>
        /// Needs the PrintersToRedirect policy to list the printers.
        /// </summary>
        OnlySelectedPrinters,        // Use only printers specified with the PrintersToRedirect GPO.
    }
}
