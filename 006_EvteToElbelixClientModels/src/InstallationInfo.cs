namespace EvteTo.Elbelix.Client.Models
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// Installed version state of one component, read from the SDK installation information.
    /// </summary>
    public class InstallationInfo : IInstallationInfo
    {
        private readonly IElbelixInstallationInfo installationInfo;

        public InstallationInfo(IElbelixInstallationInfo installationInfo)
        {
            this.installationInfo = installationInfo;
        }

        public bool UpToDate => installationInfo.UpToDate;

        public string Id => installationInfo.Id;

        public string InstalledVersion => installationInfo.InstalledVersion;
    }
}
