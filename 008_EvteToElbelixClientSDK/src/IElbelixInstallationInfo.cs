namespace EvteTo.Elbelix.Client.SDK
{
   
    using System.Runtime.InteropServices;

    /// <summary>
    /// Installation object's information.
    /// </summary>
    public interface IElbelixInstallationInfo
    {
        /// <summary>
        /// True, if installation is up to date, i.e., installed_version >= version (downloadable).
        /// </summary>
        bool UpToDate { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// The id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The version. Empty string, if not installed.
        /// </summary>
        string InstalledVersion { get; }
    }
}
