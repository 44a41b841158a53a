namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    /// <summary>
    /// Display values of the remote desktop shared by the settings pages.
    /// </summary>
    public static class RemoteDisplay
    {
        /// <summary>
        /// The system DPI at 100 percent scaling; a scaling percentage converts to a remote DPI
        /// as percent * DEFAULT_SYSTEM_DPI / 100.
        /// </summary>
        public const int DEFAULT_SYSTEM_DPI = 96;
    }
}
