/*
 * Read-only, typed view over a parsed Options object, handed to the rest of the client as
 * IParametricPreference. It is created empty with only the start arguments. A resolver then calls
 * SetOptions, which copies the secret options into SecureStrings and clears them from Options.
 * Most getters forward to Options, turning text into enums, sizes or index lists when read, and
 * all of them return null while no options are set. The few setters write back into the shared
 * Options and do nothing when none are set. ClearSensitiveInfo wipes the SecureStrings, and Copy
 * makes a second view over the same Options object.
 */
using System;
using System.Collections.Generic;
using System.Security;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Parametric
{
   class ParametricPreference : IParametricPreference
   {
      /// <summary>
      /// Null until SetOptions runs. Copy shares this reference, so write-through setters on a copy
      /// also change the original.
      /// </summary>
      private Options options;

      public ParametricPreference(string[] args, bool isStartup)
      {
         this.StartArgs = args;
         this.IsStartup = isStartup;
      }

      /// <summary>
      /// Passing null clears the options reference but leaves any SecureStrings from an earlier
      /// call in place. Likewise, a secret that is absent in the new options does not overwrite the
      /// old SecureString.
      /// </summary>
      public void SetOptions(Options options)
      {
         this.options = options;
         if (options?.Password != null)
         {
            Password = options.Password.ToSecureString();
         }

         if (options?.SmartCardPIN != null)
         {
            SmartCardPIN = options.SmartCardPIN.ToSecureString();
         }

         if (options?.SamlArtifact != null)
         {
            SAMLart = options?.SamlArtifact.ToSecureString();
         }

         if (options?.RefreshToken != null)
         {
            RefreshToken = options?.RefreshToken.ToSecureString();
         }

         if (options?.Ota != null)
         {
            Ota = options?.Ota.ToSecureString();
         }

         if (options?.LaunchContext != null)
         {
            LaunchContext = options?.LaunchContext.ToSecureString();
         }

         // Must come after the copies above; clearing first would leave every SecureString unset.
         options?.ClearSensitiveData();
      }

      /// <summary>
      /// Set by the resolver, not here; ParametricLauncher reads it for IsFromURI and IsFromCLI.
      /// </summary>
      public ParametricType ParametricType { get; internal set; }

      public bool IsStartup { get; private set; }

      public string Error { get; set; }

      public ExitCode? ExitCode { get; set; }

      /// <summary>
      /// Writes are silently dropped while no options are set, and the other write-through setters
      /// behave the same way.
      /// </summary>
      public string ServerURL
      {
         get
         {
            return options?.ServerURL;
         }
         set
         {
            if (options != null)
            {
               options.ServerURL = value;
            }
         }
      }

      public bool? Unattended
      {
         get
         {
            return options?.Unattended;
         }
      }


      /// <summary>
      /// Same value as UnauthenticatedAccessEnabled further down; both read the same option.
      /// </summary>
      public bool? UnauthenticatedAccess
      {
         get
         {
            return options?.UnauthenticatedAccessEnabled;
         }
      }

      public bool? LoginAsCurrentUser
      {
         get
         {
            return options?.LoginAsCurrentUser;
         }
      }

      public bool? AzureActiveDirectoryLogin
      {
         get
         {
            return options?.AzureActiveDirectoryLogin;
         }
      }

      public bool? LaunchMinimized
      {
         get
         {
            return options?.LaunchMinimized;
         }
      }

      public bool? NonInteractive
      {
         get
         {
            return options?.NonInteractive;
         }
      }

      public bool? InstallShortcutsThenQuit
      {
         get
         {
            return options?.InstallShortcutsThenQuit;
         }
      }

      public bool? HideClientAfterLaunchSession
      {
         get
         {
            return options?.HideClientAfterLaunchSession;
         }
      }

      /// <summary>
      /// DesktopName wins over AppName when both are set. The setter overwrites both, so afterwards
      /// the entitlement reads the same whichever name a consumer checks.
      /// </summary>
      public string Entitlement
      {
         get
         {
            return options?.DesktopName ?? options?.AppName;
         }
         set
         {
            if (options != null)
            {
               options.DesktopName = value;
               options.AppName = value;
            }
         }
      }

      /// <summary>
      /// The null check means an absent protocol reads as null without calling
      /// ValueToRemoteProtocol; DesktopProtocol follows the same pattern.
      /// </summary>
      public RemoteProtocol? AppProtocol
      {
         get
         {
            var protocol = options?.AppProtocol;
            if (protocol == null)
            {
               return null;
            }

            return protocol.ValueToRemoteProtocol();
         }
      }

      public RemoteProtocol? DesktopProtocol
      {
         get
         {
            var protocol = options?.DesktopProtocol;
            if (protocol == null)
            {
               return null;
            }

            return protocol.ValueToRemoteProtocol();
         }
      }

      /// <summary>
      /// The getter discards any size parsed from the text. The setter stores the enum name,
      /// replacing earlier text such as "800x600"; assigning null clears the layout.
      /// </summary>
      public DesktopLayout? DesktopLayout
      {
         get
         {
            var layout = options?.DesktopLayout;
            if (layout == null)
            {
               return null;
            }

            return layout.ValueToDesktopLayout(out _, out _);
         }

         internal set
         {
            if (options != null)
            {
               options.DesktopLayout = value.HasValue ? value.Value.ToString() : null;
            }
         }
      }

      /// <summary>
      /// Derived from the same layout text. "800x600" parses as Windowed with width 800 and height
      /// 600, giving DesktopSize(800, 600). Named layouts, or a Windowed result missing either
      /// dimension, give null.
      /// </summary>
      public DesktopSize? DesktopSize
      {
         get
         {
            int? width = null;
            int? height = null;
            // The full enum name is needed here because the DesktopLayout property hides the type
            // name inside this class.
            if (options?.DesktopLayout?.ValueToDesktopLayout(out width, out height) == EvteTo.Elbelix.Client.Contracts.DesktopLayout.Windowed)
            {
               if (width.HasValue && height.HasValue)
               {
                  return new DesktopSize(width.Value, height.Value);
               }
            }

            return null;
         }
      }

      /// <summary>
      /// Parsed on every read; each call produces a new list from the text.
      /// </summary>
      public IList<int> Monitors
      {
         get
         {
            var monitors = options?.Monitors;
            if (monitors == null)
            {
               return null;
            }

            return monitors.ValueToMonitorIndexes();
         }
      }

      /// <summary>
      /// When options exist, the parse extension is called even for a null text, so that
      /// extension's null handling decides the result.
      /// </summary>
      public ApplicationReconnectBehavior? AppReconnectBehavior
      {
         get
         {
            return options?.AppSessionReconnectionBehavior.ParseApplicationReconnectBehavior();
         }
      }

      public string IDPUrl
      {
         get
         {
            return options?.vIDMURL;
         }
      }

      public string SPID
      {
         get
         {
            return options?.spID;
         }
      }

      public string TitanVersion
      {
         get
         {
            return options?.TitanVersion;
         }
      }

      public string TitanBroker
      {
         get
         {
            return options?.TitanBroker;
         }
      }

      public string DisplayName
      {
         get
         {
            return options?.DisplayName;
         }
      }

      /// <summary>
      /// The SecureString properties are set only by SetOptions or Copy and are wiped by
      /// ClearSensitiveInfo.
      /// </summary>
      public SecureString Ota { get; private set; }

      public SecureString SAMLart { get; private set; }

      public SecureString LaunchContext { get; private set; }

      public string UnauthenticatedAccessAccount
      {
         get
         {
            return options?.UnauthenticatedAccessAccount;
         }
      }

      public string UserName
      {
         get
         {
            return options?.UserName;
         }

         internal set
         {
            if (options != null)
            {
               options.UserName = value;
            }
         }
      }

      public bool? LockUserName
      {
         get
         {
            return options?.LockUserName;
         }
      }

      public SecureString Password { get; private set; }

      public string DomainName
      {
         get
         {
            return options?.DomainName;
         }
      }

      public string ElbelixId
      {
         get
         {
            return options?.ElbelixId;
         }
         internal set
         {
            if (options != null)
            {
               options.ElbelixId = value;
            }
         }
      }

      public string Mid
      {
         get
         {
            return options?.Mid;
         }
         internal set
         {
            if (options != null)
            {
               options.Mid = value;
            }
         }
      }

      public string UsernameHint
      {
         get
         {
            return options?.UsernameHint;
         }
      }

      public SecureString SmartCardPIN { get; private set; }

      public bool? SingleAutoConnect
      {
         get
         {
            return options?.SingleAutoConnect;
         }
      }

      public bool? AutoConnectUsbOnStartup
      {
         get
         {
            return options?.ConnectUsbOnStartup;
         }
         internal set
         {
            if (options != null)
            {
               options.ConnectUsbOnStartup = value;
            }
         }
      }

      public bool? AutoConnectUsbOnInsert
      {
         get
         {
            return options?.ConnectUsbOnInsert;
         }
         internal set
         {
            if (options != null)
            {
               options.ConnectUsbOnInsert = value;
            }
         }
      }

      public string Url
      {
         get
         {
            return options?.URL;
         }
      }

      public string TokenUserName
      {
         get
         {
            return options?.TokenUserName;
         }
      }

      public IList<string> FilePaths
      {
         get
         {
            return options?.FilePaths;
         }
      }

      public string AppCmdLine
      {
         get
         {
            return options?.Args;
         }
      }

      public string MachineName
      {
         get
         {
            return options?.MachineName;
         }
      }

      public string SessionGUID
      {
         get
         {
            return options?.SessionGUID;
         }
      }

      public string Ticket
      {
         get
         {
            return options?.Ticket;
         }
      }

      /// <summary>
      /// Null and false both read as false, so this never reports an unknown state.
      /// </summary>
      public bool IsShadowSession
      {
         get
         {
            if (options?.IsCollabSession == true)
            {
               return true;
            }

            return false;
         }
      }

      public SecureString RefreshToken { get; private set; }

      public int? LanguageId
      {
         get
         {
            return options?.LanguageId;
         }
      }

      public string Action
      {
         get
         {
            return options?.Action;
         }
      }

      public string File
      {
         get
         {
            return options?.File;
         }
      }

      public bool? ListMonitors
      {
         get
         {
            return options?.ListMonitors;
         }
      }

      public bool? PrintEnvironmentInfo
      {
         get
         {
            return options?.PrintEnvironmentInfo;
         }
      }

      public bool? Shutdown
      {
         get
         {
            return options?.Shutdown;
         }
      }

      public bool? Uninstall
      {
         get
         {
            return options?.Uninstall;
         }
      }

      public bool? UnauthenticatedAccessEnabled
      {
         get
         {
            return options?.UnauthenticatedAccessEnabled;
         }
      }

      public string SupportTextFile
      {
         get
         {
            return options?.SupportText;
         }
      }

      public bool? UseExisting
      {
         get
         {
            return options?.UseExisting;
         }
      }

      /// <summary>
      /// Declared bool? but always holds true or false: an unset option reads as false.
      /// </summary>
      public bool? NoEvteToAddins
      {
         get
         {
            return options?.NoEvteToAddins == true;
         }
      }

      /// <summary>
      /// Starts as the constructor's arguments; ParametricLauncher sets it to null once parsing is
      /// done.
      /// </summary>
      public string[] StartArgs { get; internal set; }

      /// <summary>
      /// Clear wipes each SecureString's contents before the reference is dropped, so any other
      /// holder of the same instance also sees it emptied.
      /// </summary>
      public void ClearSensitiveInfo()
      {
         Ota?.Clear();
         Ota = null;

         SAMLart?.Clear();
         SAMLart = null;

         Password?.Clear();
         Password = null;

         SmartCardPIN?.Clear();
         SmartCardPIN = null;

         RefreshToken?.Clear();
         RefreshToken = null;

         LaunchContext?.Clear();
         LaunchContext = null;
      }

      /// <summary>
      /// Secrets copied with Copy() survive ClearSensitiveInfo on the other instance. Ota is
      /// shared, so clearing either instance empties it for both. LaunchContext is not carried
      /// over, so it stays null on the copy, while the Options object is shared.
      /// </summary>
      public ParametricPreference Copy()
      {
         return new ParametricPreference(StartArgs, IsStartup)
         {
            options = options,
            SAMLart = SAMLart?.Copy(),
            Password = Password?.Copy(),
            SmartCardPIN = SmartCardPIN?.Copy(),
            RefreshToken = RefreshToken?.Copy(),
            Ota = Ota,
            ParametricType = ParametricType,
            Error = Error,
            ExitCode = ExitCode
         };
      }
   }
}
