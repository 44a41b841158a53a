/*
 * Exposes one RecentServer element as typed settings. Each property reads or writes an attribute
 * of that element or of a named child element, with a default when the attribute is missing. No
 * property touches any file; changes live only in the XML tree. Desktops, farms, shortcuts,
 * secondary servers and file redirection are reached through child elements, which are fetched
 * again on each access. A null element gives a new, detached RecentServer element, while a
 * supplied element has its server attributes rewritten at construction through the Uri setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Preferences;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// A ServerPreference object represents an XElement named "RecentServer" in the
    /// user's preference file. It has attributes on the events from last login, such as 'last logged in user';
    /// and it has user's preference of the server, such as whether application scaling is enabled.
    /// </summary>
    public class ServerPreference : IServerPreference
    {
        /// <summary>
        /// Each child-element property here is expression-bodied, so RequireElement runs again on
        /// every access and no element is cached.
        /// </summary>
        private XElement PluginUpdate => Preference.RequireElement("PluginUpdateSettings");
        public XElement Preference { get; private set; }
        private XElement ShadowSession => Preference.RequireElement("ShadowSettings");
        private XElement ShadowSessionUSB => Preference.RequireElement("ShadowUsbConnectBehavior");
        private XElement SecondaryServerList => Preference.RequireElement("SecondaryServerList");

        /// <summary>
        /// Backing field for Uri. It stays null after the element-less construction path until the
        /// Uri setter is called.
        /// </summary>
        private Uri uri;

        #region constructor

        public ServerPreference(XElement? preference)
        {
            Preference = preference ?? new XElement("RecentServer"); // A new orphan of a preference element.
            if (preference != null)
            {
                Uri = new UriBuilder(Uri.UriSchemeHttps, Host, Port).Uri; // the canonical https URI of the server.
            }
        }

        /// <summary>
        /// Creates a preference record for the server at the specified URI.
        /// </summary>
        /// <param name="uri"></param>
        public ServerPreference(Uri uri) : this((XElement?)null)
        {
            Uri = uri;
        }

        #endregion constructor

        #region IServerPreference implementation

        /// <summary>
        /// Reads the URI of the server.
        /// </summary>
        public Uri Uri { get => uri; set
            {
                uri = value;
                // Only the host and a non-default port are stored; scheme and path are dropped. A
                // default port removes any earlier serverPort attribute.
                Preference.SetAttributeValue("serverName", uri.Host);
                // IsDefaultPort is judged by the given URI's own scheme. For example, an http URI
                // on port 80 also removes serverPort, after which Port reads back 443.
                if (!uri.IsDefaultPort)
                {
                    Preference.SetAttributeValue("serverPort", uri.Port);
                }
                else
                {
                    Preference.SetAttributeValue("serverPort", null);
                }
            }
        }

        public string Host => Preference.GetAttributeValue<string>("serverName", "");
        /// <summary>
        /// A missing serverPort means the https default, 443.
        /// </summary>
        public int Port => Preference.GetAttributeValue<int>("serverPort", 443);
        public string? LastUsername { get => Preference.GetAttributeValue<string>("mruUsername"); set => Preference.SetAttributeValue("mruUsername", value); }
        public string? LastDomain { get => Preference.GetAttributeValue<string>("mruDomain"); set => Preference.SetAttributeValue("mruDomain", value); }
        public string? LastRSAUser { get => Preference.GetAttributeValue<string>("mruRSAUsername"); set => Preference.SetAttributeValue("mruRSAUsername", value); }
        public string? LastAnonymousUser { get => Preference.GetAttributeValue<string>("lastAnonymousUserAccount"); set => Preference.SetAttributeValue("lastAnonymousUserAccount", value); }
        /// <summary>
        /// Reads and writes the same lastLogInAsCurrentUser attribute as IsLoginAsCurrentUser, so a
        /// change through either property shows in both.
        /// </summary>
        public bool LastLoginAsCurrentUser { get => Preference.GetAttributeValue<bool>("lastLogInAsCurrentUser", false); set => Preference.SetAttributeValue("lastLogInAsCurrentUser", value); }
        public bool LastAzureActiveDirectoryLogin { get => Preference.GetAttributeValue<bool>("lastAzureActiveDirectoryLogin", false); set => Preference.SetAttributeValue("lastAzureActiveDirectoryLogin", value); }
        public SecureString? LastRefreshToken
        {
            get => null; // intentionally set it return null string, and never save it.
            // Whatever value is given, the setter removes the lastRefreshToken attribute, because
            // SetAttributeValue with null deletes it.
            set => Preference.SetAttributeValue("lastRefreshToken", null);
        }
        public bool AutoSignOutWhenDisconnecting { get => Preference.GetAttributeValue<bool>("autoSignOutWhenDisconnecting", false); set => Preference.SetAttributeValue("autoSignOutWhenDisconnecting", value); }
        public RemoteProtocol? AppPreferredProtocol
        {
            get
            {
                var value = Preference.GetAttributeValue<string>("appPreferredProtocol");
                if (value == null) return null;
                return value.ValueToRemoteProtocol();
            }
            set
            {
                // Writes the enum's text form, which the getter turns back through
                // ValueToRemoteProtocol; a null value removes the attribute.
                Preference.SetAttributeValue("appPreferredProtocol", value);
            }
        }
        /// <summary>
        /// Stored inverted: true here means suppressAnonymousAuth is false, and a missing attribute
        /// gives true.
        /// </summary>
        public bool AnonymousPrompt { get => !Preference.GetAttributeValue<bool>("suppressAnonymousAuth", false); set => Preference.SetAttributeValue("suppressAnonymousAuth", !value); }

        public DateTime PluginUpdateDelayToTime
        {
            get
            {
                try
                {
                    // The time is stored as a Windows file time, in 100-nanosecond ticks since
                    // 1601 UTC. When delayToTime is missing, the default is the Unix epoch's file
                    // time, so the result is the Unix epoch itself.
                    return DateTime.FromFileTimeUtc(
                        PluginUpdate.GetAttributeValue<long>("delayToTime", DateTime.UnixEpoch.ToFileTimeUtc()));
                }
                catch (Exception)
                {
                    // Any failure, such as an unparsable or out-of-range stored value, also falls
                    // back to the Unix epoch.
                    return DateTime.UnixEpoch;
                }
            }
            set => PluginUpdate.SetAttributeValue("delayToTime", value.ToFileTimeUtc());
        }

        // Install Shortcut

        public bool InstallShortcutPrompt { get => Preference.GetAttributeValue<bool>("needShowSyncShortcutsWarning", true); set => Preference.SetAttributeValue("needShowSyncShortcutsWarning", value); }
        public bool InstallShortcutEnabled { get => Preference.GetAttributeValue<bool>("isSyncShortcutsEnabled", false); set => Preference.SetAttributeValue("isSyncShortcutsEnabled", value); }
        public bool IsValidCertificate { get => Preference.GetAttributeValue<bool>("hasValidCert", false); set => Preference.SetAttributeValue("hasValidCert", value); }


        public bool IsLoginAsCurrentUser { get => Preference.GetAttributeValue<bool>("lastLogInAsCurrentUser", false); set => Preference.SetAttributeValue("lastLogInAsCurrentUser", value); }

        public bool IsLocalIMEEnabled { get => Preference.GetAttributeValue<bool>("localIMEEnable", false); set => Preference.SetAttributeValue("localIMEEnable", value); }
        public bool IsFileRedirEnabled { get => Preference.GetAttributeValue<bool>("fileRedirectionIsEnabled", true); set => Preference.SetAttributeValue("fileRedirectionIsEnabled", value); }
        public bool IsAppScalingEnabled { get => Preference.GetAttributeValue<bool>("appScaledModeEnabled", true); set => Preference.SetAttributeValue("appScaledModeEnabled", value); }

        public string? WorkspaceOneHost { get => Preference.GetAttributeValue<string>("workspaceOneHostname"); set => Preference.SetAttributeValue("workspaceOneHostname", value); }
        public string? Guid { get => Preference.GetAttributeValue<string>("serverGuid"); set => Preference.SetAttributeValue("serverGuid", value); }
        public string? CacheDir { get => Preference.GetAttributeValue<string>("serverCacheDir"); set => Preference.SetAttributeValue("serverCacheDir", value); }

        // shadow session
        public bool ShadowSessionFitToViewer { get => ShadowSession.GetAttributeValue<bool>("FitToViewer", true); set => ShadowSession.SetAttributeValue("FitToViewer", value); }
        #endregion

        /// <summary>
        /// Wraps each RecentDesktop child in document order and yields an empty sequence when there
        /// are none.
        /// </summary>
        public IEnumerable<ISessionPreference> Desktops => Preference.Elements("RecentDesktop").Select(d => new DesktopPreference(d));
        /// <summary>
        /// Looks the desktop up by its desktopID attribute through RequireElement, as GetFarm does
        /// with farmID.
        /// </summary>
        public ISessionPreference GetDesktop(string desktopId) => new DesktopPreference(Preference.RequireElement("RecentDesktop", "desktopID", desktopId));
        public IEnumerable<ISessionPreference> Farms => Preference.Elements("RecentFarm").Select(f => new FarmPreference(f));
        public ISessionPreference GetFarm(string farmId) => new FarmPreference(Preference.RequireElement("RecentFarm", "farmID", farmId));

        // secondary server list
        public bool IsSecondaryUri(Uri uri) => SecondaryServerList.Elements("SecondaryServer").Select(sr=>new SecondaryServer(sr)).Any(sr=>sr.Uri.IsSameHostAndPort(uri));

        /// <summary>
        /// Adds a SecondaryServer entry only for a non-null URI whose host and port differ from
        /// this server and from every listed secondary server, so repeated calls do not duplicate
        /// entries.
        /// </summary>
        public void SetSecondaryUri(Uri uri)
        {
            if (uri != null && !Uri.IsSameHostAndPort(uri) && !IsSecondaryUri(uri)) SecondaryServerList.Add(new SecondaryServer(uri).Preference);
        }


        #region Shortcuts
        private XElement shortcutsPref => Preference.RequireElement("ShortCuts");
        public Dictionary<string, List<string>> Shortcuts
        {
            get
            {
                // Keys are launch item IDs and values are their path lists. Shortcuts without a
                // LaunchItemId are skipped, and if two share an ID, the later one wins.
                var dict = new Dictionary<String, List<String>>();
                foreach (var preference in shortcutsPref.Elements("ShortCut"))
                {
                    var shortcut = new ShortcutPreference(preference);
                    if (shortcut.LaunchItemID?.Length > 0) dict[shortcut.LaunchItemID] = shortcut.ShortcutPaths;
                }
                return dict;
            }

            set
            {
                // RemoveAll clears both the child elements and the attributes of ShortCuts, so the
                // element is rebuilt entirely from the new dictionary.
                shortcutsPref.RemoveAll();
                foreach (var pair in value)
                {
                    // Entries with an empty key or no paths are dropped, so reading back omits
                    // them; for example, {a: [p], b: []} stores only a.
                    if (pair.Value.Count != 0 && pair.Key.Length > 0)
                        new ShortcutPreference(shortcutsPref.RequireElement("ShortCut", "LaunchItemId", pair.Key)).ShortcutPaths = pair.Value;
                }
            }
        }
        #endregion Shortcuts

        #region FileRedirection
        public IFileRedirection FileRedirection
        {
            // Preference.Element returns null when no FileRedirection child exists, and that null
            // is passed on to FileRedirection.
            get => new FileRedirection(Preference.Element("FileRedirection"));
            set
            {
                // Removes every existing FileRedirection child before adding the new one, so only
                // the new value's element remains.
                Preference.Elements("FileRedirection")?.Remove();
                Preference.Add(value.Preference);
            }
        }
        #endregion FileRedirection

        #region server hiding
        public bool Hidden { get => Preference.GetAttributeValue<bool>("serverHidden", false); set => Preference.SetAttributeValue("serverHidden", value); }
        #endregion server hiding
    }
}
