using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;


namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    /// <summary>
    /// One server's settings, backed by the raw XElement in Preference.
    /// </summary>
    public interface IServerPreference
    {
        /// <summary>
        /// access to the raw preference data. Use at your own risk
        /// </summary>
        XElement Preference { get; }

        Uri Uri { get; set; }

        string LastUsername { get; set; }

        string LastDomain { get; set; }

        string LastRSAUser { get; set; }

        string LastAnonymousUser { get; set; }

        bool LastAzureActiveDirectoryLogin { get; set; }

        bool LastLoginAsCurrentUser { get; set; }

        /// <summary>
        /// Held as a SecureString rather than a string because it is a credential.
        /// </summary>
        SecureString LastRefreshToken { get; set; }

        bool AutoSignOutWhenDisconnecting { get; set; }

        /// <summary>
        /// Nullable, so null means no preferred protocol has been stored for apps.
        /// </summary>
        RemoteProtocol? AppPreferredProtocol { get; set; }

        bool AnonymousPrompt { get; set; }

        /// <summary>
        /// Update prompts for this server are put off until this time.
        /// </summary>
        DateTime PluginUpdateDelayToTime { get; set; }

        bool InstallShortcutPrompt { get; set; }

        /// <summary>
        /// indicate if this client can enable shortcut setting for any applications launched from this client
        /// </summary>
        bool InstallShortcutEnabled { get; set; }

        /// <summary>
        /// Validity of certificate when last successfully connected
        /// </summary>
        bool IsValidCertificate { get; set; }

        bool IsLoginAsCurrentUser { get; set; }

        bool IsLocalIMEEnabled { get; set; }

        bool IsFileRedirEnabled { get; set; }

        bool IsAppScalingEnabled { get; set; }

        bool ShadowSessionFitToViewer { get; set; }

        string WorkspaceOneHost { get; set; }

        IEnumerable<ISessionPreference> Desktops { get; }

        IEnumerable<ISessionPreference> Farms { get; }

        /// <summary>
        /// Looks up or yields the per-desktop entry for the given desktop id.
        /// </summary>
        ISessionPreference GetDesktop(string desktopId);

        /// <summary>
        /// Same as GetDesktop but for farm (application) entries.
        /// </summary>
        ISessionPreference GetFarm(string farmId);

        IFileRedirection FileRedirection { get; set; }

        bool Hidden { get; set; }

        string Guid { get; set; } // server id

        string CacheDir { get; set; }

        Dictionary<string, List<string>> Shortcuts { get; set; }

        /// <summary>
        /// A server may be reached through more than one Uri; this checks the alternate one.
        /// </summary>
        bool IsSecondaryUri(Uri uri);

        void SetSecondaryUri(Uri uri);
    }
}
