/*
 * Keeps client preferences in an XML tree that is read lazily from a file and written back after
 * each change. Getters read attributes of named child elements of the root and fall back to a
 * default when an attribute is missing. Setters route through SaveAsync or Save, which reload from
 * the file only when no other change is in flight, apply the edit to the in-memory tree under a
 * lock, and then write the file. A shared counter tracks loads and saves in progress, and while it
 * is above zero reloads are skipped so that edits not yet written stay in the tree.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// No file is read until the first access to RootElement, a call to Load, or a setter.
    /// </summary>
    public class Preference : IPreference
    {
        /// <summary>
        /// Optional; it is null when the constructor is called without one.
        /// </summary>
        private readonly ILogger logger;
        /// <summary>
        /// Supplies the policy default that LoginAsCurrentUser uses when the file holds no value.
        /// </summary>
        private IGroupPolicies policies;
        private string filePath;
        // Boxed, so that a clone shares the tree and the counter with its original.
        private StrongBox<XElement> rootElement = new StrongBox<XElement>();
        /// <summary>
        /// Counts loads and saves in progress; a reload from disk happens only when an increment
        /// brings it to 1, so a queued save keeps its unwritten edits from being replaced by the
        /// file contents.
        /// </summary>
        private StrongBox<int> concurrency = new StrongBox<int>();
        /// <summary>
        /// Guards tree edits, the background writes and the server lookups; clones share it because
        /// MemberwiseClone copies the reference.
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// Every element accessor below goes through this property, so whichever one is read first
        /// triggers the file load.
        /// </summary>
        public XElement RootElement
        {
            get
            {
                if (rootElement.Value is null)
                {
                    Load();
                }
                return rootElement.Value;
            }
        }
        /// <summary>
        /// Each accessor resolves its element through RootElement on every call instead of caching
        /// it, so after a reload replaces the tree the next read sees the new elements.
        /// </summary>
        private XElement ApplicationSettings => RootElement.RequireElement("ApplicationSettings");
        private XElement AnonymousLogin => RootElement.RequireElement("AnonymousLoginEnabled");
        private XElement AutoUpdate => RootElement.RequireElement("AutoCheckForUpdate");
        private XElement Blast => RootElement.RequireElement("BlastSettings");
        private XElement DataSharing => RootElement.RequireElement("DataSharingSettings");
        private XElement GeoSharing => RootElement.RequireElement("GeolocationSharingSettings");
        private XElement LastReconnectBehavior => RootElement.RequireElement("LastReconnectBehavior");
        private XElement LastLoginAsCurrentUser => RootElement.RequireElement("LastLoginAsCurrentUser");
        private XElement LastAzureActiveDirectoryLogin => RootElement.RequireElement("LastAzureActiveDirectoryLogin");
        private XElement Security => RootElement.RequireElement("SecurityMode");
        private XElement Sharing => RootElement.RequireElement("sharingList");
        private XElement WebrtcSharing => RootElement.RequireElement("WebrtcSettings");
        private XElement BrokerJumpListItems => RootElement.RequireElement("BrokerJumpList");
        private XElement DesktopJumpListItems => RootElement.RequireElement("DesktopJumpList");
        private XElement ApplicationJumpListItems => RootElement.RequireElement("ApplicationJumpList");
        private XElement LastHideClientAfterLaunchSession => RootElement.RequireElement("HIDECLIENTAFTERLAUNCHSESSION");
        // Support auto connect server in preference settings
        private XElement AutoConnectServerName => RootElement.RequireElement("AutoConnectServer");
        private XElement ScreenCaptureSettings => RootElement.RequireElement("ScreenCaptureSettings");
        private XElement Rtav => RootElement.RequireElement("RtavSettings");
        private XElement EntitlementFolder => RootElement.RequireElement("EntitlementFolder");


        public ApplicationReconnectBehavior AppReconnectBehavior
        {
            // A missing attribute means Ask.
            get => LastReconnectBehavior.GetAttributeValue("ReconnectBehavior", ApplicationReconnectBehavior.Ask);

            // Runs inside SaveAsync with p being this instance, and the element is resolved after
            // any reload, so the edit lands in the tree that will be written.
            set => SaveAsync(p => p.LastReconnectBehavior.SetAttributeValue("ReconnectBehavior", value));
        }

        public List<int> AppSelectedMonitors
        {
            // Returns one entry per Monitor child in document order; a Monitor without an index
            // attribute reads as 0.
            get => ApplicationSettings
                .RequireElement("SelectedMonitors")
                .Elements("Monitor")
                .Select(e => e.GetAttributeValue("index", 0)).ToList();

            set
            {
                SaveAsync(p =>
                {
                    // Replaces the whole list: existing Monitor children are removed before the
                    // new indexes are appended, so assigning [0, 2] leaves exactly two Monitor
                    // children.
                    var selectedMonitors = p.ApplicationSettings.RequireElement("SelectedMonitors");
                    var monitors = selectedMonitors.Elements("Monitor");
                    monitors?.Remove();
                    foreach (var index in (value).OrEmpty())
                    {
                        selectedMonitors.Add(new XElement("Monitor", new XAttribute("index", index)));
                    }
                });
            }
        }

        public bool AutoCheckForUpdate
        {
            // Defaults to true when the attribute is absent.
            get => AutoUpdate.GetAttributeValue<bool>("autoCheckForUpdate", true);
            set => SaveAsync(p => p.AutoUpdate.SetAttributeValue("autoCheckForUpdate", value));
        }

        public string GlobalDefaultServer
        {
            // Uses Element rather than RequireElement, so a missing GlobalDefaultServer element
            // yields null.
            get => RootElement.Element("GlobalDefaultServer")?.GetAttributeValue<string>("serverName", null);
            // Assigning null removes the serverName attribute, because XElement.SetAttributeValue
            // drops an attribute whose value is null.
            set => SaveAsync(p => p.RootElement.RequireElement("GlobalDefaultServer").SetAttributeValue("serverName", value));
        }

        public string SkippedVersion
        {
            get => AutoUpdate.GetAttributeValue<string>("skippedVersion", null);
            // Assigning null removes the skippedVersion attribute.
            set => SaveAsync(p => p.AutoUpdate.SetAttributeValue("skippedVersion", value));
        }

        public bool AutoUpdateMessagePopUp
        {
            get => AutoUpdate.GetAttributeValue("autoMessagePopUp", false);
            set => SaveAsync(p => p.AutoUpdate.SetAttributeValue("autoMessagePopUp", value));
        }
        public bool DataSharingAllowed
        {
            // Stored as an integer, and any positive value reads as true; a missing attribute
            // reads as 1, so sharing counts as allowed until 0 is written.
            get => DataSharing.GetAttributeValue("Allowed", 1) > 0;
            // Writes 1 or 0 rather than boolean text so that the getter's numeric comparison keeps
            // working.
            set => SaveAsync(p => p.DataSharing.SetAttributeValue("Allowed", value ? 1 : 0));
        }
        /// <summary>
        /// When the attribute is absent, the codec flags below default to true for the Blast, H264,
        /// HEVC and AV1 codecs and to false for the YUV444 and HDR variants.
        /// </summary>
        public bool BlastAllowBlastCodec
        {
            get => Blast.GetAttributeValue("allowClientBlastCodec", true);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientBlastCodec", value));
        }
        public bool BlastAllowH264
        {
            get => Blast.GetAttributeValue("allowClientH264", true);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientH264", value));
        }
        public bool BlastAllowH264YUV444
        {
            get => Blast.GetAttributeValue("allowClientH264YUV444", false);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientH264YUV444", value));
        }
        public bool BlastAllowHEVC
        {
            get => Blast.GetAttributeValue("allowClientHEVC", true);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientHEVC", value));
        }
        public bool BlastAllowHEVCYUV444
        {
            get => Blast.GetAttributeValue("allowClientHEVCYUV444", false);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientHEVCYUV444", value));
        }
        public bool BlastAllowHDR
        {
            get => Blast.GetAttributeValue("allowClientHDR", false);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientHDR", value));
        }
        public bool BlastAllowAV1
        {
            get => Blast.GetAttributeValue("allowClientAV1", true);
            set => SaveAsync(p => p.Blast.SetAttributeValue("allowClientAV1", value));
        }
        public bool BlastThroughProxy
        {
            get => Blast.GetAttributeValue("BlastConnectThroughProxy", false);
            set => SaveAsync(p => p.Blast.SetAttributeValue("BlastConnectThroughProxy", value));
        }
        public bool DisableDisplayNetworkState
        {
            get => Blast.GetAttributeValue("DisableDisplayNetworkState", false);
            set => SaveAsync(p => p.Blast.SetAttributeValue("DisableDisplayNetworkState", value));
        }
        public bool DisableDisplayNetworkStateManually
        {
            get => Blast.GetAttributeValue("DisableDisplayNetworkStateManually", false);
            set => SaveAsync(p => p.Blast.SetAttributeValue("DisableDisplayNetworkStateManually", value));
        }
        public uint DisplayNetworkStateInterval
        {
            // An unsigned value that reads as 0 when absent.
            get => Blast.GetAttributeValue("DisplayNetworkStateInterval", 0U);
            set => SaveAsync(p => p.Blast.SetAttributeValue("DisplayNetworkStateInterval", value));
        }

        public bool BlastViaUDP
        {
            // UDP stays enabled unless the attribute is explicitly false.
            get => Blast.GetAttributeValue("enableUDP", true);
            set => SaveAsync(p => p.Blast.SetAttributeValue("enableUDP", value));
        }
        public CertificateVerifyMode CertificateVerification
        {
            // A missing attribute means Warn; the setter writes the enum's integer value, which
            // the getter converts back.
            get => Security.GetAttributeValue("certCheckMode", CertificateVerifyMode.Warn);
            set => SaveAsync(p => p.Security.SetAttributeValue("certCheckMode", (int)value));
        }
        public bool SSLProxyAllowed
        {
            get => Security.GetAttributeValue("secondaryConnectionAllowSSLProxy", false);
            set => SaveAsync(p => p.Security.SetAttributeValue("secondaryConnectionAllowSSLProxy", value));
        }
        public ProtocolConnectionCertCheckMode? ProtocolCertCheckMode
        {
            // Returns null when the attribute is absent, so callers can tell a mode that was never
            // set from any stored mode, including the enum's default.
            get => Security.Attribute("ProtocolCertCheckMode") == null ? null
                : Security.GetAttributeValue("ProtocolCertCheckMode", default(ProtocolConnectionCertCheckMode));
            // Stored as the integer value of the mode.
            set => SaveAsync(p => p.Security.SetAttributeValue("ProtocolCertCheckMode", (int)value.Value));
        }
        public bool GeoSharingPrompt
        {
            get => GeoSharing.GetAttributeValue("GeoShowPromptDlg", true);
            set => SaveAsync(p => p.GeoSharing.SetAttributeValue("GeoShowPromptDlg", value));
        }
        public bool GeoSharingAllowed
        {
            get => GeoSharing.GetAttributeValue("GeoSharingAllowed", false);
            set => SaveAsync(p => p.GeoSharing.SetAttributeValue("GeoSharingAllowed", value));
        }
        /// <summary>
        /// Reparsed on every enumeration: each RecentServer child becomes a ServerPreference in
        /// document order, elements whose parsing throws are dropped instead of failing the whole
        /// list, and entries marked Hidden are left out.
        /// </summary>
        public IEnumerable<IServerPreference> Servers => RootElement.Elements("RecentServer")
                    .Select(s =>
                    {
                        try
                        {
                            return new ServerPreference(s);
                        }
                        catch
                        {
                            return null;
                        }
                    }).Where(s => s != null && !s.Hidden);

        /// <summary>
        /// Taken straight from group policy; it is null when the policy sets no default.
        /// </summary>
        public bool? LogInAsCurrentUserDefault => policies.LogInAsCurrentUserDefault;

        public bool LoginAsCurrentUser
        {
            get
            {
                // Read as text and then converted, so an absent attribute gives null here.
                var isLoginAsCurrentUser = LastLoginAsCurrentUser.GetAttributeValue<string>("loginAsCurrentUser", null).ToBoolen();
                logger.For(nameof(LoginAsCurrentUser)).Info($"current loginAsCurrentUser is {isLoginAsCurrentUser} from prefs.");
                // Falls back from the stored value to the group policy default and then to false.
                // For example, with no attribute and a policy default of true the result is true;
                // with neither, it is false.
                return isLoginAsCurrentUser ?? LogInAsCurrentUserDefault ?? false;
            }
            set
            {
                // The change is only queued: SaveAsync returns once the tree is updated, so this
                // log line can come before the file write.
                SaveAsync(p => p.LastLoginAsCurrentUser.SetAttributeValue("loginAsCurrentUser", value));
                logger.For(nameof(LoginAsCurrentUser)).Info($"loginAsCurrentUser is set to {value}.");
            }
        }

        public bool LoginAsCurrentUserInitialized
        {
            get
            {
                // True whenever the attribute exists, whatever its value, so a stored false still
                // counts as initialized.
                return LastLoginAsCurrentUser.Attributes("loginAsCurrentUser")?.Any() == true;
            }
        }

        public bool AnonymousLoginEnabled
        {
            get
            {
                var anonymousLoginEnabled = AnonymousLogin.GetAttributeValue("anonymousLoginEnabled", false);
                logger.For(nameof(AnonymousLoginEnabled)).Info($"current anonymousLoginEnabled is {anonymousLoginEnabled}");
                return anonymousLoginEnabled;
            }
            set
            {
                SaveAsync(p => p.AnonymousLogin.SetAttributeValue("anonymousLoginEnabled", value));
                logger.For(nameof(AnonymousLoginEnabled)).Info($"anonymousLoginEnabled is set to {value}.");
            }
        }

        public bool AzureActiveDirectoryLogin
        {
            get
            {
                // Defaults to true when absent, unlike the anonymous login flag, which defaults to
                // false.
                var AzureLoginEnabled = LastAzureActiveDirectoryLogin.GetAttributeValue("azureActiveDirectoryLogin", true);
                logger.For(nameof(AzureActiveDirectoryLogin)).Info($"current azureActiveDirectoryLogin is {AzureLoginEnabled}");
                return AzureLoginEnabled;
            }
            set
            {
                SaveAsync(p => p.LastAzureActiveDirectoryLogin.SetAttributeValue("azureActiveDirectoryLogin", value));
                logger.For(nameof(AzureActiveDirectoryLogin)).Info($"azureActiveDirectoryLogin is set to {value}.");
            }
        }


        public bool SharingPromptSuppressed
        {
            // Stored inverted as showPromptDlg: this reads true only when that attribute is
            // explicitly false, so a missing attribute means the prompt is shown.
            get => !Sharing.GetAttributeValue("showPromptDlg", true);
            // Setting true writes showPromptDlg as false.
            set => SaveAsync(p => p.Sharing.SetAttributeValue("showPromptDlg", !value));
        }
        public bool SharingHomeDirectory
        {
            get => Sharing.GetAttributeValue("shareHomeDirectory", false);
            set => SaveAsync(p => p.Sharing.SetAttributeValue("shareHomeDirectory", value));
        }
        public bool SharingAccessRemovable
        {
            get => Sharing.GetAttributeValue("allowAccessRemovable", false);
            set => SaveAsync(pref => pref.Sharing.SetAttributeValue("allowAccessRemovable", value));
        }

        public bool HideClientAfterLaunchSession
        {
            get => LastHideClientAfterLaunchSession.GetAttributeValue("hideClientAfterLaunchSession", false);
            set => SaveAsync(p => p.LastHideClientAfterLaunchSession.SetAttributeValue("hideClientAfterLaunchSession", value));
        }

        public IEnumerable<string> SharingDirectories
        {
            // Duplicate paths are collapsed, and items without a from attribute together
            // contribute a single null.
            get => Sharing.Elements("sharingItem").Select(item => item.GetAttributeValue<string>("from", null)).Distinct();
            set
            {
                // Raised before the save is queued and never cleared in this class; whoever
                // consumes the change has to reset it.
                IsSharingDirectoriesDirty = true;
                SaveAsync(p =>
                {
                    // Replaces every sharingItem child; the new list is written in the given
                    // order, duplicates included.
                    p.Sharing.Elements("sharingItem").Remove();
                    foreach (var directory in value)
                    {
                        p.Sharing.Add(new XElement("sharingItem", new XAttribute("from", directory)));
                    }
                });
            }
        }

        /// <summary>
        /// A plain flag outside the XML tree, so it is not persisted and each clone keeps its own
        /// copy from the moment of cloning.
        /// </summary>
        public bool IsSharingDirectoriesDirty { get; set; }

        public bool WebrctSuppressSharingPrompt
        {
            get => WebrtcSharing.GetAttributeValue("WebrtcSuppressScreenSharePrompt", false);
            set => SaveAsync(p => p.WebrtcSharing.SetAttributeValue("WebrtcSuppressScreenSharePrompt", value));
        }
        public bool WebrtcSharingAllowed
        {
            // Only exactly 1 reads as true; a missing attribute reads as 0, so unlike
            // DataSharingAllowed the default is not allowed.
            get => WebrtcSharing.GetAttributeValue("WebrtcScreenSharePerm", 0) == 1 ? true : false;
            set => SaveAsync(p => p.WebrtcSharing.SetAttributeValue("WebrtcScreenSharePerm", value ? 1 : 0));
        }

        public bool IsWebRTCRedirectionEnabled
        {
            get => WebrtcSharing.GetAttributeValue("enableWebRTCRedirection", true);
            set => SaveAsync(p => p.WebrtcSharing.SetAttributeValue("enableWebRTCRedirection", value));
        }

        public IEnumerable<IJumpListItem> BrokerJumpList
        {
            // Hides entries whose broker name does not match a recorded server: each name is
            // turned into an https URI and looked up by host and port through FindServer, which
            // takes the lock once per entry.
            get => BrokerJumpListItems.Elements("BrokerJump")
                .Select(b => new BrokerJumpListItem(b))
                .Where(b => FindServer(b.Name.BuildHttpsUri()) != null);
            set
            {
                SaveAsync(p =>
                {
                    // Each jump-list setter replaces all entries of its kind rather than merging
                    // with them.
                    var brokerJumpList = p.BrokerJumpListItems.Elements("BrokerJump");
                    brokerJumpList?.Remove();
                    foreach (var brokerItem in (value).OrEmpty())
                    {
                        p.BrokerJumpListItems.Add(new XElement("BrokerJump",
                                                     new XAttribute("BrokerName", brokerItem.Name),
                                                     new XAttribute("BrokerArguments", brokerItem.Arguments)));
                    }
                });
            }
        }
        public IEnumerable<IJumpListItem> DesktopJumpList
        {
            get => DesktopJumpListItems.Elements("DesktopJump").Select(d => new DesktopJumpListItem(d));
            set
            {
                SaveAsync(p =>
                {
                    var desktopJumpList = p.DesktopJumpListItems.Elements("DesktopJump");
                    desktopJumpList?.Remove();
                    foreach (var desktopItem in (value).OrEmpty())
                    {
                        // Desktop and application entries also store an icon path, while broker
                        // entries store only a name and arguments.
                        p.DesktopJumpListItems.Add(new XElement("DesktopJump",
                                                     new XAttribute("DesktopName", desktopItem.Name),
                                                     new XAttribute("DesktopArguments", desktopItem.Arguments),
                                                     new XAttribute("JumpListIconPath", desktopItem.IconPath)));
                    }
                });
            }
        }
        public IEnumerable<IJumpListItem> ApplicationJumpList
        {
            get => ApplicationJumpListItems.Elements("ApplicationJump").Select(a => new ApplicationJumpListItem(a));
            set
            {
                SaveAsync(p =>
                {
                    var applicationJumpList = p.ApplicationJumpListItems.Elements("ApplicationJump");
                    applicationJumpList?.Remove();
                    foreach (var appItem in (value).OrEmpty())
                    {
                        p.ApplicationJumpListItems.Add(new XElement("ApplicationJump",
                                                     new XAttribute("ApplicationName", appItem.Name),
                                                     new XAttribute("ApplicationArguments", appItem.Arguments),
                                                     new XAttribute("JumpListIconPath", appItem.IconPath)));
                    }
                });
            }
        }
        public Uri AutoConnectServer
        {
            // Stored without a scheme and rebuilt as an https URI on read.
            get => AutoConnectServerName.GetAttributeValue<string>("AutoConnectServerName", null).BuildHttpsUri();
            set => SaveAsync(p => p.AutoConnectServerName.SetAttributeValue("AutoConnectServerName", value?.Authority));
        }

        public bool ScreenCapturePromptSuppressed
        {
            // Uses the same inverted storage as SharingPromptSuppressed.
            get => !ScreenCaptureSettings.GetAttributeValue("showScreenCapturePromptDlg", true);
            set => SaveAsync(p => p.ScreenCaptureSettings.SetAttributeValue("showScreenCapturePromptDlg", !value));
        }

        public bool ShowBluetoothIcon
        {
            get => Rtav.GetAttributeValue("showBluetoothIcon", false);
            set => SaveAsync(p => p.Rtav.SetAttributeValue("showBluetoothIcon", value));
        }

        public bool HideEntitlementFolderGuidePage
        {
            get => EntitlementFolder.GetAttributeValue("hideEntitlementFolderGuidePage", false);
            set => SaveAsync(p => p.EntitlementFolder.SetAttributeValue("hideEntitlementFolderGuidePage", value));
        }

        /// <summary>
        /// Only records its inputs; the file is not read until RootElement, Load or a setter needs
        /// it.
        /// </summary>
        public Preference(string filePath, IGroupPolicies policies, ILogger logger = null)
        {
            this.filePath = filePath;
            this.policies = policies;
            this.logger = logger;
        }

        /// <summary>
        /// Deletes only the first RecentServer whose parsed URI equals the given one, treating
        /// elements that fail to parse as non-matching. It is called from Save updates, so the
        /// removal goes out with the same write.
        /// </summary>
        private void RemoveServerElement(Uri uri)
        {
            lock(locker)
            {
                RootElement.Elements("RecentServer").FirstOrDefault(elem =>
                {
                    try
                    {
                        // Uri.Equals compares whole URIs, whereas FindServer compares only host
                        // and port.
                        return uri.Equals(new ServerPreference(elem).Uri);
                    }
                    catch { }
                    return false;
                })?.Remove();
            }
        }

        public void RemoveServer(Uri uri)
        {
            // Synchronous: returns after the file has been written.
            Save(p => p.RemoveServerElement(uri));
        }
        public IServerPreference FindServer(Uri uri)
        {
            lock(locker)
            {
                // Matches on host and port only, so entries that differ only in path count as the
                // same; the first in document order wins, and that is the entry SaveServer placed
                // first most recently.
                return Servers.FirstOrDefault(s => s.Uri.IsSameHostAndPort(uri));
            }
        }

        public IServerPreference FindServer(Func<IServerPreference, bool> predicate)
        {
            lock(locker)
            {
                // Returns the first server in document order for which the predicate holds; hidden
                // and unparseable entries are never passed to it.
                return Servers.FirstOrDefault(s => predicate(s));
            }
        }

        public IServerPreference LoadServer(Uri uri)
        {
            lock (locker)
            {
                // Falls back to a new ServerPreference for the URI, which stays out of the tree
                // until it is passed to SaveServer.
                return Servers.FirstOrDefault(s => uri == s.Uri) ?? new ServerPreference(uri);
            }
        }

        public void SaveServer(IServerPreference server)
        {
            // A null server is ignored and nothing is written.
            if (server != null)
            {
                Save(p => {
                    // Removing before adding keeps one element per URI, and AddFirst puts the
                    // saved server at the front, so document order runs from the most recently
                    // saved server.
                    p.RemoveServerElement(server.Uri);
                    // Uses the field directly because RemoveServerElement has already gone through
                    // RootElement, which loads the tree if it was still empty.
                    p.rootElement.Value.AddFirst(server.Preference);
                });
            }
        }

        /// <summary>
        /// Reads the file only when no load or save is in progress; otherwise the current tree is
        /// kept, so the edit of a queued setter is not replaced by older file contents.
        /// </summary>
        public void Load()
        {
            if (Interlocked.Increment(ref concurrency.Value) == 1)
            {
                using (var preferenceFile = new PreferenceFile(filePath, logger))
                {
                    rootElement.Value = preferenceFile.Load();
                }
            }
            Interlocked.Decrement(ref concurrency.Value);
        }

        /// <summary>
        /// Writes the current tree as it is, without reloading; the counter stays raised during the
        /// write so that a concurrent Load skips its read.
        /// </summary>
        public void Save()
        {
            Interlocked.Increment(ref concurrency.Value);
            using (var preferenceFile = new PreferenceFile(filePath, logger))
            {
                preferenceFile.Save(rootElement.Value);
                Interlocked.Decrement(ref concurrency.Value);
            }
        }

        /// <summary>
        /// Works in two phases. Under the lock it reloads if no other change is pending and applies
        /// the edit; then it writes on a thread-pool thread, under the lock again. The counter
        /// stays raised between the phases, so a second setter arriving before the first write sees
        /// 2, skips the reload and stacks its edit. For example, two quick setters move the counter
        /// 0→1→2, both edits reach the tree, and the two writes bring it back 1→0.
        /// </summary>
        private async void SaveAsync(Action<Preference> updating)
        {
            lock(locker)
            {
                if (Interlocked.Increment(ref concurrency.Value) == 1)
                {
                    using (var preferenceFile = new PreferenceFile(filePath, logger))
                    {
                        rootElement.Value = preferenceFile.Load();
                    }
                }
                // Runs while the lock is still held, so no other edit or write can interleave with
                // it.
                updating(this);
            }
            // The calling setter does not wait for this write and returns as soon as the in-memory
            // tree holds the change.
            await Task.Run(() =>
            {
                lock(locker)
                {
                    using (var preferenceFile = new PreferenceFile(filePath, logger))
                    {
                        preferenceFile.Save(rootElement.Value);
                        Interlocked.Decrement(ref concurrency.Value);
                    }
                }
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// Synchronous counterpart used by RemoveServer and SaveServer: the conditional reload, the
        /// edit and the write all happen in one hold of the lock, so the file reflects the change
        /// when the method returns.
        /// </summary>
        private void Save(Action<Preference> updating)
        {
            lock(locker)
            {
                using (var preferenceFile = new PreferenceFile(filePath, logger))
                {
                    if (Interlocked.Increment(ref concurrency.Value) == 1)
                    {
                        rootElement.Value = preferenceFile.Load();
                    }
                    updating(this);
                    preferenceFile.Save(rootElement.Value);
                    Interlocked.Decrement(ref concurrency.Value);
                }
            }
        }

        /// <summary>
        /// This is a shallow copy. The clone shares the same XML tree, counter and lock object as
        /// the original, so changes made through either one affect both.
        /// </summary>
        public IPreference Clone()
        {
            return (IPreference)this.MemberwiseClone();
        }
    }
}
