namespace EvteTo.Elbelix.Client.Models
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// Install state of one custom module or driver, read from the SDK file information.
    /// </summary>
    public class InstallationFileInfo : IInstallationFileInfo
    {
        private readonly IElbelixInstallationFileInfo fileInfo;

        public InstallationFileInfo(IElbelixInstallationFileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        public bool UpToDate => fileInfo.UpToDate;

        // Both enums list the same flags in the same order.
        public InstallFileFlag InstallFlag => (InstallFileFlag)fileInfo.CodeInstallFlag;

        public string Id => fileInfo.Id;

        public string Version => fileInfo.Version;

        public string InstalledVersion => fileInfo.InstalledVersion;

        public string Name => fileInfo.Name;
    }
}
