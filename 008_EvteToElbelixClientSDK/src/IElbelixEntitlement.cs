namespace EvteTo.Elbelix.Client.SDK
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;

    /// <summary>
    /// An entitlement of a Elbelix server.
    /// </summary>
    public interface IElbelixEntitlement
    {
        /// <summary>
        /// Internal implementation access.
        /// </summary>
        [IndexerName("InternalImpl")]
        unsafe NativeTypes.SizedBlock16AN* this[NativeTypes.SizedBlock16AN* src] { get; }

        /// <summary>
        /// Returns the localized entitlement name.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Returns the identifier for this entitlement.
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Returns true if the entitlement is a Elbelix desktop.
        /// </summary>
        bool IsDesktop { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true the entitlement is a Elbelix application.
        /// </summary>
        bool IsApplication { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the entitlement is a Elbelix application session.
        /// </summary>
        bool IsApplicationSession { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// A Broker URL pointing to the actual launch service
        /// </summary>
        string BrokerUrl { set; }

        /// <summary>
        /// CSG DSpec token required for tunneling
        /// </summary>
        SecureString DSpecToken { set; }

        /// <summary>
        /// The SAML artifact that was provided by Elbelix server
        /// </summary>
        SecureString SamlArtifact { set; }

        /// <summary>
        /// The launch context provided by Elbelix server
        /// </summary>
        SecureString LaunchContext { set; }

        /// <summary>
        /// Returns true if the entitlement has remote assets.
        /// </summary>
        bool HasRemotableAssests { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the session can be pre-launched.
        /// </summary>
        bool CanPreLaunch { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the application can be logged off.
        /// </summary>
        bool CanLogoff { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the desktop or application can be reset.
        /// </summary>
        bool CanReset { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the desktop or application can be restarted.
        /// </summary>
        bool CanRestart { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the desktop can be automatically connected when Elbelix Client logs into the Elbelix server.
        /// </summary>
        bool CanAutoConnect { [return: MarshalAs(UnmanagedType.I1)] get; }
        /// <summary>
        /// Returns true if the desktop session is a Collaboration session.
        /// </summary>
        bool IsCollaboration { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// The current state of multi-launch
        /// </summary>
        bool IsMultiLaunchMode { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// The applications multi-session mode
        /// </summary>
        ElbelixAppMultiSessionMode AppMultiSessionMode { get; }

        /// <summary>
        /// Returns the default protocol for the entitlement.
        /// </summary>
        ElbelixProtocol DefaultProtocol { get; }
        /// <summary>
        /// Gets or sets the preferred protocol to use for the entitlement.
        /// </summary>
        ElbelixProtocol PreferredProtocol { get; set; }
        /// <summary>
        /// Returns a list of supported protocols for the entitlement.
        /// </summary>
        ElbelixProtocol[] SupportedProtocols { get; }
        /// <summary>
        /// Returns or sets the desktop layout.
        /// </summary>
        ElbelixDesktopLayout DesktopLayout { get; set; }
        /// <summary>
        /// Returns or sets the proposed remote session size.
        /// Note: Setting a ElbelixMonitorResolution requires an Agent that is 7.0 or later.
        /// </summary>
        ElbelixSize ViewSize { get; set; }
        /// <summary>
        /// Returns or sets the enabled monitor indexes
        /// </summary>
        IList<int> Monitors { get; set; }

        /// <summary>
        /// Indicates if the entitlement is a favorite.
        /// </summary>
        bool IsFavorite { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the desktop or app auto-connects all suitable USB devices at launch.
        /// </summary>
        bool AutoConnectUsbOnStartup { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the desktop or app auto-connects suitable USB devices that are plugged in later.
        /// </summary>
        bool AutoConnectUsbOnInsert { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Gets or sets the preferred resolution to use for the entitlement.
        /// </summary>
        ElbelixSize PreferredRemoteResolution { get; set; }
        /// <summary>
        /// Gets or sets the remote resolution for a launched entitlement.
        /// Note: If the entitlement has an active session this will return the resolution for that session.
        /// </summary>
        ElbelixSize RemoteResolution { get; set; }
        /// <summary>
        /// Gets or sets the remote system DPI for a launched entitlement.
        /// </summary>
        int RemoteSystemDPI { get; set; }
        /// <summary>
        /// Gets or sets the preferred remote system DPI for the entitlement.
        /// </summary>
        int PreferredRemoteSystemDPI { get; set; }

        /// <summary>
        /// pool id/farm id,
        /// </summary>
        string OriginId { get; }
        /// <summary>
        /// The client running session ID for the application can be got
        /// once the application is launched. The string value is same with
        /// what is shown as Client Running Session ID column in account
        /// page by elbelix console.
        /// </summary>
        string SessionId { get; }

        /// <summary>
        /// Get the current connection state of this entitlement.
        /// </summary>
        ElbelixEntitlementConnectionState ConnectionState { get; }

        /// <summary>
        /// Returns the entitlement source.
        /// </summary>
        ElbelixSource Source { get; }

        /// <summary>
        /// A unified broker (or stand-alone brokers like CPA) may tell the client to try alternate URLs if the server at pod_name is unheard from.
        /// This API takes a string list that become alternate broker URLs to launch from.
        /// </summary>
        void AddRedirectUrl(string url);

        /// <summary>
        /// Returns the alternate broker URLs registered through AddRedirectUrl, which a launch may
        /// try if the server at pod_name is unheard from. Callers should not assume anything about
        /// order or duplicates, because AddRedirectUrl takes one URL per call and does not say
        /// whether it de-duplicates.
        /// </summary>
        string[] GetRedirectUrls();

        /// <summary>
        /// Drops every alternate broker URL added through AddRedirectUrl, so a later launch uses
        /// only the primary broker until new URLs are added. Call this before re-adding a list to
        /// avoid mixing stale URLs with new ones.
        /// </summary>
        void ClearRedirectUrls();

        /// <summary>
        /// When provided, the absolute file paths can be passed to this desktop or application as command line parameters.
        /// </summary>
        void SetFilePathList(string[] filePaths);

        /// <summary>
        /// Expert mode argument. This pass-through argument is sent to the application when it is launched.
        /// </summary>
        void SetAppCommandLine(string appCmdLine);

        /// <summary>
        /// When set, the desktop or application will use the machine specified ignoring entitlements. This requires additional sufficient administrative privilege.
        /// </summary>
        void SetMachineName(string machineName);

        /// <summary>
        /// Returns the appropriate application icon based on DPI.
        /// </summary>
        string GetAppPreferredIcon();

        /// <summary>
        /// Returns the icon to use for this entitlement's jump list entry. Unlike
        /// GetAppPreferredIcon, the name says the returned string includes the file path, so
        /// callers can pass it on as a location rather than as a bare icon name.
        /// </summary>
        string GetJumpListIconWithPath();

        /// <summary>
        /// Create shortcuts for the entitlement (desktop or app) with specified types.
        /// Please note that if an option is set in AppEventSource while the arg creationMode is
        /// NotCreatingShortcut to create shortcuts for an entitlement, creation failure may be reported by the event source, when the shortcuts do exist.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)] bool CreateShortcuts(ElbelixShortcutLocation locations);

        /// <summary>
        /// Indicates which USB devices the Elbelix desktop or application auto-connects at launch.
        /// <para>Int for Vendor ID</para>
        /// <para>Int for Product ID</para>
        /// </summary>
        void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList);

        /// <summary>
        /// Indicates which USB devices the Elbelix desktop or application auto-connects if later plugging in for the desktop
        /// or app still running. If the desktop or app is started with a specific USB device (USB-REDIR(REMOTE, …)) then that device will be automatically connected irrespective of this setting.
        /// <para>Int for Vendor ID</para>
        /// <para>Int for Product ID</para>
        /// </summary>
        void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList);

        /// <summary>
        /// True if the name is in the entitlement folder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)] bool IsItemInEntitlementFolder(string name);

        /// <summary>
        /// The list of folders for the entitlement to use. Might be null, which means the entitlement belongs to top level folder "/"
        /// </summary>
        IList<string> GetEntitlementFolders();

        /// <summary>
        /// True if the native platform supports folders.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)] bool SupportFolders();
    }
}
