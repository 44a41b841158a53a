/*
 * Holds every launch setting the client accepts, filled from either command-line arguments or an
 * evteto-view URI. Each property carries a CliOption and/or UriOption attribute giving the
 * external parameter name, so one object serves both launch paths. PrintOptions walks the
 * properties by reflection and logs only those that were supplied, hiding credentials entirely and
 * passing sensitive values through MaskMiddle. ParametricPreference.SetOptions copies the six
 * secret strings into SecureStrings and then calls ClearSensitiveData, so after that step those
 * properties read null here and PrintOptions no longer reports them.
 */
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.Parametric
{
   using System;
   using System.Collections;
   using System.Linq;
   using System.Reflection;
   using Microsoft.Extensions.Logging;
   using EvteTo.Elbelix.Client.Contracts;
   using EvteTo.Elbelix.Client.Extensions;
   using EvteTo.Elbelix.Client.Infra;

   /// <summary>
   /// Plain property bag: nothing here validates or converts values. Typed views such as protocols,
   /// layouts and monitor indexes are derived on demand by ParametricPreference.
   /// </summary>
   public class Options
   {
      /// <summary>
      /// Stays null unless supplied; ParametricPreference.LanguageId passes the raw number through
      /// unchanged, e.g. 0x409 arrives as 1033.
      /// </summary>
      [CliOption("languageId",
                 Description = "LCID of language to use (if available), e.g. 0x409 for English")]
      public int? LanguageId { get; set; }

      /// <summary>
      /// Flags are bool? rather than bool so an unsupplied flag stays null: PrintOptions skips it,
      /// and readers can tell "not given" from an explicit false.
      /// </summary>
      [CliOption("nonInteractive",
                 Description = "Suppress error message boxes for fully scripted startup")]
      public bool? NonInteractive { get; set; }

      /// <summary>
      /// Accepted from both sources. ParametricLauncher.IsUnattended treats only an explicit true
      /// as unattended; null and false behave alike.
      /// </summary>
      [CliOption("unattended",
                 Description = "Start in unattended mode. Connects to the entitled desktop without user interaction")]
      [UriOption("unattended",
                 Description = "Start in unattended mode. Connects to the entitled desktop without user interaction")]
      public bool? Unattended { get; set; }

      /// <summary>
      /// ParametricLauncher.IsLaunchMinimized is true only for an explicit true.
      /// </summary>
      [CliOption("launchMinimized",
                 Description = "Launch client software in minimized mode")]
      public bool? LaunchMinimized { get; set; }

      [CliOption("printEnvironmentInfo",
                 Description = "Prints information about the system")]
      public bool? PrintEnvironmentInfo { get; set; }

      [CliOption("shutdown",
                 Description = "Shutdown all desktops and relevant UI components")]
      public bool? Shutdown { get; set; }

      [CliOption("installShortcutsThenQuit",
                 Description =
                    "Silently connect to broker, download shortcuts, then quit. Command requires authentication credentials, for example, -loginAsCurrentUser true.")]
      public bool? InstallShortcutsThenQuit { get; set; }

      /// <summary>
      /// ParametricPreference exposes a setter that writes back into this property, so the value
      /// can change after parsing.
      /// </summary>
      [CliOption("serverURL",
                 Description = "URL for the View Connection Server")]
      [UriOption("serverURL", Description = "URL for the View Connection Server")]
      public string ServerURL { get; set; }

      /// <summary>
      /// Also written back through ParametricPreference's internal UserName setter.
      /// </summary>
      [CliOption("userName",
                 Description = "User name for server login")]
      [UriOption("userName", Description = "User name for server login")]
      public string UserName { get; set; }

      [CliOption("lockUserName",
                 Description = "Lock the provided user name for server login")]
      public bool? LockUserName { get; set; }

      /// <summary>
      /// CLI only. IsCredential makes PrintOptions log just "****" for it; SetOptions moves it into
      /// a SecureString and then nulls it here.
      /// </summary>
      [CliOption("password", Description = "Password for server login",
                 IsCredential = true)]
      public string Password { get; set; }

      [CliOption("domainName",
                 Description = "Domain for server login")]
      [UriOption("domainName", Description = "Domain for server login")]
      public string DomainName { get; set; }

      /// <summary>
      /// Handled like Password: IsCredential masking in the log, moved to a SecureString, then
      /// nulled.
      /// </summary>
      [CliOption("smartCardPIN", Description = "PIN for smart card login",
                 IsCredential = true)]
      public string SmartCardPIN { get; set; }

      [CliOption("usernameHint",
                 Description = "Username hint for smart card login")]
      public string UsernameHint { get; set; }

      /// <summary>
      /// ParametricPreference.Entitlement prefers this over AppName, and its setter overwrites
      /// both, e.g. DesktopName "A" with AppName "B" reads as "A".
      /// </summary>
      [CliOption("desktopName",
                 Description = "Desktop to autostart")]
      [UriOption("desktopName", Description = "Desktop to autostart")]
      public string DesktopName { get; set; }

      /// <summary>
      /// Kept as text and converted by ValueToRemoteProtocol only when read; an absent value reads
      /// as null without calling the converter.
      /// </summary>
      [CliOption("desktopProtocol",
                 Description = "Desktop display protocol to use (if available)")]
      [UriOption("desktopProtocol", Description = "Desktop display protocol to use (if available)")]
      public string DesktopProtocol { get; set; }

      /// <summary>
      /// Kept as raw text. An "800x600" value gives DesktopLayout.Windowed with a size through
      /// ParametricPreference.DesktopSize.
      /// </summary>
      [CliOption("desktopLayout",
                 Description =
                    "Specify desktop screen size (e.g. fullscreen, multimonitor, windowLarge, windowSmall, or 800x600)")]
      [UriOption("desktopLayout",
                 Description =
                    "Specify desktop screen size (e.g. fullscreen, multimonitor, windowLarge, windowSmall, or 800x600)")]
      public string DesktopLayout { get; set; }

      /// <summary>
      /// Parsed lazily by ValueToMonitorIndexes when ParametricPreference.Monitors is read; null
      /// stays null.
      /// </summary>
      [CliOption("monitors",
                 Description =
                    "Specify monitors' indexes for multimonitor desktopLayout type (e.g. \"1, 2\"). It will be skipped if desktopLayout is not specified as multimonitor")]
      public string Monitors { get; set; }

      [CliOption("listMonitors",
                 Description = "List present monitors' list, the index and rectangle pairs")]
      public bool? ListMonitors { get; set; }

      [CliOption("file",
                 Description = "File with additional command line parameters")]
      public string File { get; set; }

      /// <summary>
      /// Surfaced as ParametricPreference.AutoConnectUsbOnStartup, whose internal setter writes
      /// back here. ConnectUsbOnInsert below works the same way.
      /// </summary>
      [CliOption("connectUSBOnStartup",
                 Description =
                    "Connect all USB devices to a desktop or remote application when it is launched (true or false)")]
      [UriOption("connectUSBOnStartup",
                 Description =
                    "Connect all USB devices to a desktop or remote application when it is launched (true or false)")]
      public bool? ConnectUsbOnStartup { get; set; }

      [CliOption("connectUSBOnInsert",
                 Description =
                    "Connect a USB device to the foreground desktop or remote application when the device is plugged in (true or false)")]
      [UriOption("connectUSBOnInsert",
                 Description =
                    "Connect a USB device to the foreground desktop or remote application when the device is plugged in (true or false)")]
      public bool? ConnectUsbOnInsert { get; set; }

      /// <summary>
      /// ParametricPreference.NoEvteToAddins turns an unset value into false, so readers never see
      /// null for it.
      /// </summary>
      [CliOption("noEvteToAddins",
                 Description = "Prevents loading of EvteTo-specific virtual channels")]
      public bool? NoEvteToAddins { get; set; }

      [CliOption("supportText",
                 Description = "Support information file for the client")]
      public string SupportText { get; set; }

      [CliOption("standalone",
                 Description = "Support it for backwards compatibility, and the default behavior is standalone now")]
      public bool? Standalone { get; set; }

      [CliOption("azureActiveDirectoryLogin",
                 Description = "Login with Azure Active Directory authentication (true or false)")]
      public bool? AzureActiveDirectoryLogin { get; set; }

      [CliOption("loginAsCurrentUser",
                 Description = "Log in as current user (true or false)")]
      public bool? LoginAsCurrentUser { get; set; }

      /// <summary>
      /// Only used by Entitlement when DesktopName is null.
      /// </summary>
      [CliOption("appName",
                 Description = "Application to autostart")]
      [UriOption("appName", Description = "Application to autostart")]
      public string AppName { get; set; }

      [CliOption("machineName",
                 Description = "Machine name to be used for launching desktop or remote application")]
      public string MachineName { get; set; }

      /// <summary>
      /// Converted by ValueToRemoteProtocol on read, in the same way as DesktopProtocol.
      /// </summary>
      [CliOption("appProtocol",
                 Description = "Remote application display protocol to use (if available)")]
      [UriOption("appProtocol", Description = "Remote application display protocol to use (if available)")]
      public string AppProtocol { get; set; }

      [CliOption("singleAutoConnect",
                 Description = "Automatically connect if only one launch item is entitled")]
      public bool? SingleAutoConnect { get; set; }

      [CliOption("hideClientAfterLaunchSession",
                 Description = "Hide the client window after launching a remote session (true or false)")]
      public bool? HideClientAfterLaunchSession { get; set; }

      [CliOption("useExisting",
                 Description =
                    "If the user is already connected to the server specified, connection is added to that instance of the Elbelix Client")]
      [UriOption("useExisting",
                 Description =
                    "If the user is already connected to the server specified, connection is added to that instance of the Elbelix Client")]
      public bool? UseExisting { get; set; }

      /// <summary>
      /// Hidden and without a Description; PrintOptions still logs it when set, because only
      /// IsCredential and IsSensitiveData change what is logged.
      /// </summary>
      [CliOption("uninstall", IsHidden = true)]
      public bool? Uninstall { get; set; }

      /// <summary>
      /// Surfaced as ParametricPreference.AppCmdLine. The CLI and URI spellings share the name
      /// "args" but carry different descriptions.
      /// </summary>
      [CliOption("args",
                 Description = "Command line parameters for remote application")]
      [UriOption("args",
                 Description = "Specifies the commandline arguments that can be included while launching the app.")]
      public string Args { get; set; }

      /// <summary>
      /// Parsed on read by ParseApplicationReconnectBehavior into
      /// ParametricPreference.AppReconnectBehavior.
      /// </summary>
      [CliOption("appSessionReconnectionBehavior",
                 Description =
                    "Specifies the desired behavior for reconnecting disconnected application sessions (always, never, or ask)")]
      public string AppSessionReconnectionBehavior { get; set; }

      /// <summary>
      /// Read by two ParametricPreference properties, UnauthenticatedAccess and
      /// UnauthenticatedAccessEnabled, which return the same value.
      /// </summary>
      [CliOption("unauthenticatedAccessEnabled",
                 Description =
                    "Specifies whether the Elbelix client should attempt to log in anonymously to the server using the Unauthenticated Access feature (true or false)")]
      [UriOption("unauthenticatedAccessEnabled",
                 Description =
                    "Specifies whether the Elbelix client should attempt to log in anonymously to the server using the Unauthenticated Access feature (true or false)")]
      public bool? UnauthenticatedAccessEnabled { get; set; }

      [CliOption("unauthenticatedAccessAccount",
                 Description =
                    "Specifies the account that will be used by the Elbelix client to log in anonymously to the server using the Unauthenticated Access feature")]
      [UriOption("unauthenticatedAccessAccount",
                 Description =
                    "Specifies the account that will be used by the Elbelix client to log in anonymously to the server using the Unauthenticated Access feature")]
      public string UnauthenticatedAccessAccount { get; set; }

      /// <summary>
      /// Hidden on the CLI and flagged sensitive on both attributes, so PrintOptions masks it
      /// whichever attribute it finds first. SetOptions moves it into the SAMLart SecureString.
      /// </summary>
      [CliOption("samlArtifact",
                 Description = "Specifies the SAML artifact for SAML authentication",
                 IsHidden = true,
                 IsSensitiveData = true)]
      [UriOption("samlArtifact",
                 Description = "Specifies the SAML artifact for SAML authentication",
                 IsSensitiveData = true)]
      public string SamlArtifact { get; set; }

      /// <summary>
      /// From here on the properties are URI-only, apart from the CLI-only RefreshToken.
      /// </summary>
      [UriOption("action",
                 Description = "Specifies the action to take on the specified desktop. (browse, start-session, reset, restart, logoff)")]
      public string Action { get; set; }

      [UriOption("elbelixId",
                 Description =
                    "Used to distinguish if the coming URL and current connecting session are for the same user or not.")]
      public string ElbelixId { get; set; }

      [UriOption("tokenUserName",
                 Description =
                    "Specifies RSA or RADIUS user name. Use this query only if the RSA or RADIUS user name is different from the Active Directory user name.")]
      public string TokenUserName { get; set; }

      [UriOption("suppressClientWindow",
                 Description = "Specifies whether show client main window. Will show main window if set to false.")]
      public bool? SuppressClientWindow { get; set; }

      /// <summary>
      /// The only list-valued option. PrintOptions skips it both when null and when the list is
      /// empty.
      /// </summary>
      [UriOption("filePaths",
                 Description =
                    "Specifies the path to the file on the local system that you want to open with the remote application.")]
      public List<string> FilePaths { get; set; }

      [UriOption("url",
                 Description = "Used for URL content redirection.")]
      public string URL { get; set; }

      [UriOption("isCollabSession",
                 Description = "Specifies whether it is a collaborative session.")]
      public bool? IsCollabSession { get; set; }

      /// <summary>
      /// Writable again through ParametricPreference's internal Mid setter.
      /// </summary>
      [UriOption("mid",
                 Description = "Specifies a UUID generated by F5 server for different launching(different brokers) and is used to manage the map to the real broker session.")]
      public string Mid { get; set; }

      /// <summary>
      /// Surfaced as ParametricPreference.SPID; vIDMURL below is surfaced as IDPUrl.
      /// </summary>
      [UriOption("spID",
                 Description = "Specifies POD UUID sent by Workspace ONE(WS1) when WS1 launches Client via URI.")]
      public string spID { get; set; }

      [UriOption("vIDMURL",
                 Description = "Specifies the URL of vIDM sent by Workspace ONE.")]
      public string vIDMURL { get; set; }

      [UriOption("sessionGUID",
                 Description = "Specifies the session GUID which is sent from Agent.")]
      public string SessionGUID { get; set; }

      [UriOption("ticket",
                 Description = "A random guid generated by Desktop Manager and associated with the Session.")]
      public string Ticket { get; set; }

      [UriOption("titanVersion",
                 Description = "Specifies the version for Titan.")]
      public string TitanVersion { get; set; }

      [UriOption("titanBroker",
                 Description = "Specifies the broker for Titan.")]
      public string TitanBroker { get; set; }

      /// <summary>
      /// CLI-only, hidden and sensitive; converted to a SecureString and cleared by the same path
      /// as the other secrets.
      /// </summary>
      [CliOption("refreshToken",
                 Description = "Specifies the refresh token for OAuth authentication",
                 IsHidden = true,
                 IsSensitiveData = true)]
      public string RefreshToken { get; set; }

      [UriOption("displayName",
                 Description = "Specifies the entitlement name for Titan.")]
      public string DisplayName { get; set; }

      /// <summary>
      /// Sensitive, so it is logged only through MaskMiddle; it is among the six values moved to
      /// SecureStrings and cleared.
      /// </summary>
      [UriOption("ota",
                 Description = "Specifies the ota for Titan authentication",
                 IsSensitiveData = true)]
      public string Ota { get; set; }

      /// <summary>
      /// Treated like Ota: masked in the log, moved to a SecureString, then cleared.
      /// </summary>
      [UriOption("launchContext", 
                 Description = "Specifies the launchContext for Titan launch",
                 IsSensitiveData = true)]
      public string LaunchContext { get; set; }

      /// <summary>
      /// Logs one line per supplied option, labelled with the launch source. It reads live property
      /// values, so after ClearSensitiveData the secret options are absent from the output.
      /// </summary>
      public void PrintOptions(ILogger logger, ParametricType parametricType)
      {
         // The parametricType argument only labels the log block; it does not filter which
         // properties are printed.
         logger.For().Info("The options from {parametricType}:", parametricType);

         // 打印属性名和值
         foreach (var property in typeof(Options).GetProperties())
         {
            // Reflection yields every public property, including those without attributes; only
            // readable ones are considered.
            if (property.CanRead)
            {
               // 打忽略掉未被赋值或设置为null属性
               var value = property.GetValue(this);
               // Null means "not supplied", so unset options are left out of the log.
               if (value == null)
               {
                  continue;
               }

               // 打印忽略数组或List类型的空数据
               if (value is IEnumerable enumerableValue)
               {
                  // A string also matches IEnumerable, so an empty string is skipped here just
                  // like an empty FilePaths list. Non-empty strings fall through to logging.
                  if (!enumerableValue.Cast<object>().Any())
                  {
                     continue;
                  }
               }

               // Properties with no OptionAttribute are never logged. Only the first attribute
               // returned is checked for the masking flags, and that matters for properties that
               // carry both CliOption and UriOption.
               var optionAttribute = property.GetCustomAttributes<OptionAttribute>(true).FirstOrDefault();
               if (optionAttribute == null)
               {
                  continue;
               }

               // Credentials get a fixed "****", so not even their length reaches the log.
               if (optionAttribute.IsCredential)
               {
                  logger.For().Info("{OptionName} = ****", property.Name);
               }
               else if (optionAttribute.IsSensitiveData)
               {
                  // Sensitive values are re-read and passed through MaskMiddle(4, "****") instead
                  // of being logged raw.
                  logger.For().Info("{OptionName} = {SensitiveData}", property.Name,
                                    property.GetValue(this).ToString().MaskMiddle(4, "****"));
               }
               else
               {
                  // Every other option is logged with its full value.
                  logger.For().Info("{OptionName} = {Value}", property.Name, property.GetValue(this));
               }
            }
         }
      }

      /// <summary>
      /// Drops the plain-text copies of all six secret options. SetOptions calls this only after
      /// turning each one into a SecureString.
      /// </summary>
      public void ClearSensitiveData()
      {
         this.Password = null;
         this.SmartCardPIN = null;
         this.SamlArtifact = null;
         this.RefreshToken = null;
         this.LaunchContext = null;
         this.Ota = null;
      }
   }
}
