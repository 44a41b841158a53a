namespace EvteTo.Elbelix.Client.SDK
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Printer info designed to get the information about printers in the client-end who supports printer redir feature.
    /// </summary>
    public interface IElbelixPrinterInfo
    {
        /// <value>The name of the printer.</value>
        string Name { get; set; }

        /// <value>True to the printer is default; false otherwise.</value>
        bool IsDefault { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <value>True to the printer is selected for printer redir; false otherwise.</value>
        bool IsSelected { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }
    }
}
