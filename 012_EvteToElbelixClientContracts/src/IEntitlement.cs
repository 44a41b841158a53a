using System.Collections.Generic;
using System.Security;



namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// A desktop or application the server grants; the regions group metadata, user preferences,
   /// actions and display settings.
   /// </summary>
   public interface IEntitlement {

      string Id { get; }
      string Name { get; }

      #region Metadata
      /// <summary>
      /// Gives the underlying entitlement object as T, constrained to reference types.
      /// </summary>
      T Raw<T>() where T : class;

      /// <summary>
      /// These sensitive launch values can only be written and are carried as SecureString.
      /// </summary>
      SecureString SamlArtifact { set; }

      SecureString LaunchContext { set; }

      string BrokerUrl { set; }

      SecureString DSpecToken { set; }

      bool IsDesktop { get; }

      EntitlementSource Source { get; }

      bool IsCollaboration { get; }

      bool IsApplication { get; }

      /// <summary>
      /// Indicating if the entitlement is an application session entitlement or an application pool / Remote App entitlement.
      /// </summary>
      bool IsApplicationSession { get; }

      /// <summary>
      /// The name is kept as spelled, because callers bind to this exact member name.
      /// </summary>
      bool HasRemotableAssests { get; }

      #endregion

      #region Preference
      bool IsAutoConnect { get; set; }

      bool IsFavorite { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether to autoconnect USB on startup.
      /// </summary>
      /// <value>
      ///   <c>true</c> if [automatic connect USB on startup]; otherwise, <c>false</c>.
      /// </value>
      bool AutoConnectUsbOnStartup { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether to  autoconnect USB on device insert.
      /// </summary>
      /// <value>
      ///   <c>true</c> if [automatic connect USB on insert]; otherwise, <c>false</c>.
      /// </value>
      bool AutoConnectUsbOnInsert { get; set; }

      /// <summary>
      /// API to specify custom USB devices for auto connect on startup
      /// </summary>
      /// <param name="vidpidList">list of devices specified in (VID:PID) as Tuple<int,int></param>
      void SetAutoConnectUsbDevicesOnStartup(HashSet<System.Tuple<int, int>> vidpidList);

      /// <summary>
      /// API to specify custom USB devices " for auto connect on insert"
      /// </summary>
      /// <param name="vidpidList">list of devices specified in (VID:PID) as Tuple<int,int></param>
      void SetAutoConnectUsbDevicesOnInsert(HashSet<System.Tuple<int, int>> vidpidList);

      /// <summary>
      /// IsMultiLaunchMode may be changed only when MultiLaunchChangeAllowed is true, and
      /// IsMultiLaunchEnforcedOn forces it on.
      /// </summary>
      bool IsMultiLaunchMode { get; set; }

      /// <summary>
      /// Indicating if multi-launch mode is forced on.
      /// </summary>
      bool IsMultiLaunchEnforcedOn { get; }

      bool MultiLaunchChangeAllowed { get; }

      bool CanMultiLaunch { get; }

      bool CanPreLaunch { get; }

      #endregion

      #region Action
      bool CanLogoff { get; }

      bool CanReset { get; }

      bool CanRestart { get; }

      bool CanAutoConnect { get; }

      #endregion

      #region RdpSettings
      /// <summary>
      /// Protocol is expected to be one of SupportedProtocols; DefaultProtocol applies when the
      /// user has not chosen one.
      /// </summary>
      RemoteProtocol Protocol { get; set; }

      RemoteProtocol DefaultProtocol { get; }

      IList<RemoteProtocol> SupportedProtocols { get; }

      DesktopLayout DesktopLayout { get; set; }

      DesktopSize DesktopSize { get; set; }

      /// <summary>
      /// Monitor indices for the display; see IMonitorService.ValidateMonitors for range checks and
      /// ordering.
      /// </summary>
      System.Collections.Generic.IList<int> Monitors { get; set; }

      /// <summary>
      /// Preferred values are the requested ones, and RemoteResolution and RemoteSystemDPI are the
      /// ones in effect.
      /// </summary>
      DesktopSize PreferredRemoteResolution { get; set; }

      DesktopSize RemoteResolution { get; set; }

      /// <summary>
      /// Gets or sets the size of the remote system dpi.
      /// </summary>
      /// <value>
      /// The size of the remote system dpi.
      /// </value>
      int RemoteSystemDPI { get; set; }

      /// <summary>
      /// Gets or sets the size of the preferred remote system dpi.
      /// </summary>
      /// <value>
      /// The size of the preferred remote system dpi.
      /// </value>
      int PreferredRemoteSystemDPI { get; set; }

      #endregion

      string OriginId { get; }

      string SessionId { get; }

      EntitlementConnectionState ConnectionState { get; }

      string GetAppPreferredIcon();

      string GetJumpListIconWithPath();

      void AddRedirectUrl(string redirectUrl);

      /// <summary>
      /// Adds the file paths to file paths list.
      /// </summary>
      /// <param name="filePaths">The file paths.</param>
      void SetFilePathList(IList<string> filePaths);

      /// <summary>
      /// Sets the Application Command Line.
      /// </summary>
      /// <param name="appCmdLine">The Application Command Line.</param>
      void SetAppCommandLine(string appCmdLine);

      /// <summary>
      /// Sets the machine name.
      /// </summary>
      /// <param name="machineName">The machine name.</param>
      void SetMachineName(string machineName);

      /// <summary>
      /// Creates shortcut file (.url) on desktop for this entitlement
      /// </summary>
      /// <returns>
      /// true if user shortcut created successfully; false otherwise
      /// </returns>
      bool CreateDesktopShortcut();

      /// <summary>
      /// Creates shortcut file (.url) under Start Menu/My Elbelix Apps folder for this entitlement
      /// </summary>
      /// <returns>
      /// true if start menu shortcut created successfully; false otherwise
      /// </returns>
      bool CreateStartMenuShortcut();

      /// <summary>
      /// Determines whether [is item in entitlement folder] [the specified name].
      /// </summary>
      /// <param name="name">The name of the entitlement folder.</param>
      /// <returns></returns>
      bool IsItemInEntitlementFolder(string name);

      /// <summary>
      /// Gets the entitlement folders.
      /// </summary>
      /// <returns>The list of entitlement folders</returns>
      IList<string> GetEntitlementFolders();

      /// <summary>
      /// Whether this entitlement supports entitlement folders or not.
      /// </summary>
      /// <returns>True if supports entitlement folders. False otherwise</returns>
      bool SupportEntitlementFolders();
   }
}
