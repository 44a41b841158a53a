using System.Collections.Generic;
using System.Security;



namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Launch options parsed from the command line or a URI; a null nullable member means the option
   /// was not given.
   /// </summary>
   public interface IParametricPreference {
      ParametricType ParametricType { get; }

      bool IsStartup { get; }

      string Error { get; }

      /// <summary>
      /// ExitCode and Error are set when parsing fails.
      /// </summary>
      ExitCode? ExitCode { get; }

      #region UserSpecified
      /// <summary>
      /// UserSpecified holds the flags the user passes that control client behavior.
      /// </summary>
      string ServerURL { get; }
      bool? Unattended { get; }

      bool? UnauthenticatedAccess { get; }

      bool? LoginAsCurrentUser { get; }

      bool? AzureActiveDirectoryLogin { get; }

      bool? LaunchMinimized { get; }

      bool? NonInteractive { get; }

      bool? InstallShortcutsThenQuit { get; }

      bool? HideClientAfterLaunchSession { get; }

      #endregion

      #region Session

      /// <summary>
      /// Gets the entitlement Name.
      /// </summary>
      /// <value>
      /// Specifies the name of a desktop or application to launch or reset, and the user that is mapped to the desktop or application.
      /// </value>
      string Entitlement { get; }

      /// <summary>
      /// Gets the Session GUID.
      /// </summary>
      /// <value>
      /// Used with reset, restart, logoff, reset-all, restart/logoff-disconnected-sessions options to log off a specific, named desktop or application or all desktops, applications or disconnected sessions.
      /// Used with connect-launched-item option to connect to a specific, named application.
      /// </value>
      string SessionGUID { get; }

      /// <summary>
      /// Gets the application protocol.
      /// </summary>
      /// <value>
      /// Specifies the display protocol to use for the remote application.The value can be either "PCOIP" or "RDP".
      /// </value>
      RemoteProtocol? AppProtocol { get; }

      /// <summary>
      /// Gets the desktop protocol.
      /// </summary>
      /// <value>
      /// Specifies the display protocol to use for the remote desktop. The value can be either "PCOIP" or "RDP".
      /// </value>
      RemoteProtocol? DesktopProtocol { get; }

      /// <summary>
      /// Gets the desktop layout.
      /// </summary>
      /// <value>
      ///   Specifies the display size for a remote application. Values are "windowSmall",
      ///  "windowLarge", and "fullscreen".The windowSmall option displays the application in a
      ///  window sized at 800 x 600 pixels. The windowLarge option displays the application in a
      ///  window sized at 1024x768 pixels.The fullscreenoption displays the application in a full
      ///  screen mode as approximately 90 percent of the screen height and width.The default value
      ///  is windowLarge.
      /// </value>
      DesktopLayout? DesktopLayout { get; }

      /// <summary>
      /// Gets the size of the desktop.
      /// </summary>
      /// <value>
      ///   <para>Sets the width and height, in pixels, to use with the "size" option. The
      ///  value must be two integers separated by "x" and surrounded by quotation
      ///  marks, for example: "1024x768".</para>
      /// </value>
      DesktopSize? DesktopSize { get; }

      IList<int> Monitors { get; }

      /// <summary>
      /// Gets the application reconnect behavior when the application is disconnected. 
      /// </summary>
      /// <value>
      ///   <para>Determines what to do when an application is disconnected. By default,
      ///  you are asked for confirmation. Use argument "true" to always reconnect.
      ///  Use argument "false" to never reconnect.
      ///  You can use this command only in combination with the connect-launched application,
      ///  desktopLayout, and desktopSize commands.</para>
      /// </value>
      ApplicationReconnectBehavior? AppReconnectBehavior { get; }
      #endregion

      #region Connection

      /// <summary>
      /// Connection values are tokens and ids used to reach the server; the secret ones are held as
      /// SecureString.
      /// </summary>
      string SPID { get; }

      string IDPUrl { get; }

      string TitanVersion { get; }

      string TitanBroker { get; }

      SecureString RefreshToken { get; }

      string DisplayName { get; }

      SecureString Ota { get; }

      SecureString SAMLart { get; }

      SecureString LaunchContext { get; }

      string Ticket { get; }
      #endregion

      #region Authentication

      /// <summary>
      /// Gets the unauthenticated access account.
      /// </summary>
      /// <value>
      ///   <para> This argument specifies the username of Elbelix account, using the format domain \ username
      ///  in downlevel or NETBIOS format, or username @domain in UPN format. The argument can be passed in
      ///  either name format. For non-anonymous or non-AD use, this could be an IDM,Okta,or an NGC username.</para>
      ///  <para>Rather than a format such as anonymous-1, the argument uses a plain user account in
      ///  user@domain UPN format, and that user account is used for the session. The value does not span
      ///  accounts like a wildcard. Also, it does not check that the username is unique, and as a result,
      ///  multiple connections can use the same user account.</para>
      /// </value>
      string UnauthenticatedAccessAccount { get; }

      /// <summary>
      /// Gets the name of the preferred user.
      /// </summary>
      /// <value>
      /// Calls the name of an account used for authentication into the "UserName" argument.
      /// This is the username that is preferred by the domain administrator.
      /// </value>
      string UserName { get; }

      /// <summary>
      /// Gets a value indicating whether to block the user from modifying the username.
      /// </summary>
      /// <value>
      ///   <c>true</c> if [lock user name]; otherwise, <c>false</c>.
      /// </value>
      bool? LockUserName { get; }

      /// <summary>
      /// Gets the password to finish user authentication.
      /// </summary>
      /// <value>
      /// The password.
      /// </value>
      SecureString Password { get; }

      /// <summary>
      /// Gets the domain of the Active Directory user.
      /// </summary>
      /// <value>
      /// Calls the domain name for authentication into the "DomainName" argument.
      /// This is the domain name of the ActiveDirectory user that is preferred by the domain administrator.
      /// </value>
      string DomainName { get; }

      /// <summary>
      /// Gets the elbelix identifier.
      /// </summary>
      /// <value>
      /// The elbelix identifier.
      /// </value>
      string ElbelixId { get; }

      /// <summary>
      /// Short for an identifier supplied by the launch; kept as named.
      /// </summary>
      string Mid { get; }

      string UsernameHint { get; }

      SecureString SmartCardPIN { get; }

      bool? SingleAutoConnect { get; }

      bool? AutoConnectUsbOnStartup { get; }

      bool? AutoConnectUsbOnInsert { get; }


      #endregion

      #region Misc

      string Url { get; }

      string TokenUserName { get; }

      /// <summary>
      /// Gets file paths list.
      /// </summary>
      /// <value>
      /// Calls the each file's first path of "SendFileName" arguments which is value of "path" argument.
      /// </value>
      IList<string> FilePaths { get; }

      /// <summary>
      /// Gets the Application Command Line.
      /// </summary>
      /// <value>
      /// Calls the command line of remote application that is passed in "&" ABAP parameter.
      /// User needs to replace the character "&" with the character "_" to get the value of "appCmdLine" argument.
      /// </value>
      string AppCmdLine { get; }

      /// <summary>
      /// Gets the machine name.
      /// </summary>
      /// <value>
      /// The machine name.
      /// </value>
      string MachineName { get; }

      /// <summary>
      /// True when the launch is for a shadow session.
      /// </summary>
      bool IsShadowSession { get; }

      bool? NoEvteToAddins { get; }

      #endregion

      /// <summary>
      /// Clears the secrets this preference holds; call it once they have been used.
      /// </summary>
      void ClearSensitiveInfo();
   }
}
