/*
 * Adapts one SDK entitlement to the IEntitlement contract by forwarding members to the wrapped SDK
 * object and converting protocols, layout, sizes, source and connection state between SDK and
 * client enums through extension methods in both directions. The adapter keeps no state of its
 * own, so each read reflects the SDK object's current value and each write goes straight to it.
 */
namespace EvteTo.Elbelix.Client.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;
    using EvteTo.Elbelix.Client.SdkExtensions;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// A desktop or application the server offers, over the SDK entitlement; auto-connect is kept
    /// by the server, the other settings by the SDK entitlement itself.
    /// </summary>
    public class Entitlement : IEntitlement
    {
        private readonly IServer server;
        private readonly IElbelixEntitlement entitlement;
        private readonly ILogger logger;

        public Entitlement(IServer server, IElbelixEntitlement entitlement, ILogger logger)
        {
            this.server = server;
            this.entitlement = entitlement;
            this.logger = logger;
        }

        public string Id => entitlement.Id;

        public string Name => entitlement.Name;

        /// <summary>
        /// Returns the wrapped SDK object cast to T, or null when it is not a T, letting callers
        /// reach SDK members the interface lacks.
        /// </summary>
        public T Raw<T>() where T : class => entitlement as T;

        /// <summary>
        /// Write-only: these secrets and the broker URL are handed to the SDK entitlement and
        /// cannot be read back through this type.
        /// </summary>
        public SecureString SamlArtifact { set => entitlement.SamlArtifact = value; }

        public SecureString LaunchContext { set => entitlement.LaunchContext = value; }

        public string BrokerUrl { set => entitlement.BrokerUrl = value; }

        public SecureString DSpecToken { set => entitlement.DSpecToken = value; }

        public bool IsDesktop => entitlement.IsDesktop;

        public EntitlementSource Source => entitlement.Source.ToSource();

        public bool IsCollaboration => entitlement.IsCollaboration;

        public bool IsApplication => entitlement.IsApplication;

        public bool IsApplicationSession => entitlement.IsApplicationSession;

        public bool HasRemotableAssests => entitlement.HasRemotableAssests;

        public bool IsAutoConnect
        {
            // Keyed by Id, so wrappers of entitlements with the same Id share one auto-connect
            // flag on the server.
            get => server.IsAutoConnectTo(Id);
            set => server.SetAutoConnect(Id, value);
        }

        public bool IsFavorite { get => entitlement.IsFavorite; set => entitlement.IsFavorite = value; }

        public bool AutoConnectUsbOnStartup { get => entitlement.AutoConnectUsbOnStartup; set => entitlement.AutoConnectUsbOnStartup = value; }

        public bool AutoConnectUsbOnInsert { get => entitlement.AutoConnectUsbOnInsert; set => entitlement.AutoConnectUsbOnInsert = value; }

        public void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList) => entitlement.SetAutoConnectUsbDevicesOnStartup(vidpidList);

        public void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList) => entitlement.SetAutoConnectUsbDevicesOnInsert(vidpidList);

        public bool IsMultiLaunchMode { get => entitlement.IsMultiLaunchMode; set => entitlement.IsMultiLaunchMode = value; }

        /// <summary>
        /// EnabledEnforced turns this on; DefaultOff and DefaultOn allow the user to change it; any
        /// mode but Disabled permits multi-launch. So EnabledEnforced can multi-launch but cannot
        /// be changed, and Disabled allows neither.
        /// </summary>
        public bool IsMultiLaunchEnforcedOn => entitlement.AppMultiSessionMode == ElbelixAppMultiSessionMode.EnabledEnforced;

        public bool MultiLaunchChangeAllowed => entitlement.AppMultiSessionMode == ElbelixAppMultiSessionMode.DefaultOff
            || entitlement.AppMultiSessionMode == ElbelixAppMultiSessionMode.DefaultOn;

        public bool CanMultiLaunch => entitlement.AppMultiSessionMode != ElbelixAppMultiSessionMode.Disabled;

        public bool CanPreLaunch => entitlement.CanPreLaunch;

        public bool CanLogoff => entitlement.CanLogoff;

        public bool CanReset => entitlement.CanReset;

        public bool CanRestart => entitlement.CanRestart;

        public bool CanAutoConnect => entitlement.CanAutoConnect;

        public RemoteProtocol Protocol
        {
            get => entitlement.PreferredProtocol.ToRemoteProtocol();
            // Both directions go through the SdkExtensions converters, so a read after a write
            // returns the SDK's stored protocol converted back.
            set => entitlement.PreferredProtocol = value.ToElbelixProtocol();
        }

        public RemoteProtocol DefaultProtocol => entitlement.DefaultProtocol.ToRemoteProtocol();

        /// <summary>
        /// Builds a new list on each read, so adding to it leaves the SDK entitlement unchanged.
        /// </summary>
        public IList<RemoteProtocol> SupportedProtocols => entitlement.SupportedProtocols.Select(p => p.ToRemoteProtocol()).ToList();

        public DesktopLayout DesktopLayout
        {
            get => entitlement.DesktopLayout.ToDesktopLayout();
            set => entitlement.DesktopLayout = value.ToElbelixDesktopLayout();
        }

        public DesktopSize DesktopSize
        {
            get => entitlement.ViewSize.ToDesktopSize();
            set => entitlement.ViewSize = value.ToElbelixSize();
        }

        /// <summary>
        /// Passed through here without conversion or copying.
        /// </summary>
        public IList<int> Monitors { get => entitlement.Monitors; set => entitlement.Monitors = value; }

        public DesktopSize PreferredRemoteResolution
        {
            get => entitlement.PreferredRemoteResolution.ToDesktopSize();
            set => entitlement.PreferredRemoteResolution = value.ToElbelixSize();
        }

        public DesktopSize RemoteResolution
        {
            get => entitlement.RemoteResolution.ToDesktopSize();
            set => entitlement.RemoteResolution = value.ToElbelixSize();
        }

        public int RemoteSystemDPI { get => entitlement.RemoteSystemDPI; set => entitlement.RemoteSystemDPI = value; }

        public int PreferredRemoteSystemDPI { get => entitlement.PreferredRemoteSystemDPI; set => entitlement.PreferredRemoteSystemDPI = value; }

        public string OriginId => entitlement.OriginId;

        public string SessionId => entitlement.SessionId;

        /// <summary>
        /// Converted on each read; ApplicationResumptionMonitor picks application sessions whose
        /// state here is Disconnected.
        /// </summary>
        public EntitlementConnectionState ConnectionState => entitlement.ConnectionState.ToConnectionState();

        public string GetAppPreferredIcon() => entitlement.GetAppPreferredIcon();

        public string GetJumpListIconWithPath() => entitlement.GetJumpListIconWithPath();

        public void AddRedirectUrl(string redirectUrl) => entitlement.AddRedirectUrl(redirectUrl);

        /// <summary>
        /// A null list stays null because the null-conditional skips ToArray; otherwise the paths
        /// are copied into an array for the SDK.
        /// </summary>
        public void SetFilePathList(IList<string> filePaths) => entitlement.SetFilePathList(filePaths?.ToArray());

        public void SetAppCommandLine(string appCmdLine) => entitlement.SetAppCommandLine(appCmdLine);

        public void SetMachineName(string machineName) => entitlement.SetMachineName(machineName);

        /// <summary>
        /// Both shortcut methods call the same SDK CreateShortcuts, differing only in location, and
        /// return its success flag.
        /// </summary>
        public bool CreateDesktopShortcut() => entitlement.CreateShortcuts(ElbelixShortcutLocation.Desktop);

        public bool CreateStartMenuShortcut() => entitlement.CreateShortcuts(ElbelixShortcutLocation.StartMenu);

        public bool IsItemInEntitlementFolder(string name) => entitlement.IsItemInEntitlementFolder(name);

        public IList<string> GetEntitlementFolders() => entitlement.GetEntitlementFolders();

        public bool SupportEntitlementFolders() => entitlement.SupportFolders();
    }
}
