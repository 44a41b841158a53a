namespace EvteTo.Elbelix.Client.SDK
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The installation info of a file (or directory) that is used for upgrading software. It's similar to IElbelixInstallationInfo
    /// except that it also includes the id of the file or directory being installed.
    /// </summary>
    public interface IElbelixInstallationFileInfo
    {
        /// <summary>
        /// True, if installation is up to date, i.e., installed_version >= version (downloadable).
        /// </summary>
        bool UpToDate { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// The install flag.
        /// </summary>
        ElbelixInstallFileFlag CodeInstallFlag { get; }

        /// <summary>
        /// The id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The version.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// The version. Empty string, if not installed.
        /// </summary>
        string InstalledVersion { get; }

        /// <summary>
        /// Name of file or directory.
        /// </summary>
        string Name { get; }
    }
}
