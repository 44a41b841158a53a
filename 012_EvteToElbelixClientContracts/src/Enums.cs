/*
 * Shared enumerations and a string-constant table for client settings, sign-in screens, update
 * steps, certificate handling, entitlements, errors, exit codes and feature flags. Members with a
 * Display attribute use a name of the form "EnumName.Member", which can be read through
 * System.ComponentModel.DataAnnotations. Enums without explicit values number their members from
 * 0, so the first member is the default value of each such enum.
 */
using System.ComponentModel.DataAnnotations;

namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Quit is 0 and so the default, and reordering the members shifts their integer values and
   /// changes the default.
   /// </summary>
   public enum AllSessionsDisconnectedBehavior {
      [Display(Name = "AllSessionsDisconnectedBehavior.Quit")]
      Quit,

      [Display(Name = "AllSessionsDisconnectedBehavior.Logoff")]
      Logoff,

      [Display(Name = "AllSessionsDisconnectedBehavior.Keep")]
      Keep
   }

   public enum ApplicationReconnectBehavior {
      [Display(Name = "ApplicationReconnectBehavior.Ask")]
      Ask,

      [Display(Name = "ApplicationReconnectBehavior.Always")]
      Always,

      [Display(Name = "ApplicationReconnectBehavior.Never")]
      Never,
   };

   public enum AudioOutDeviceSelectOption {
      Default,
      All,
      Custom
   }

   /// <summary>
   /// Each field is a compile-time string constant, so its value is copied into calling assemblies
   /// at build time. Some values differ from their field names, for example WindowPasswordChange
   /// holds "WinPwdChange".
   /// </summary>
   public static class AuthenticationScreenNames {
      public const string WindowPassword = "WindowsPassword",
         WindowPasswordChange = "WinPwdChange",
         SmartCardAuth = "SmartCardAuth",
         OAuthRefreshToken = "OAuthRefreshToken",
         OAuthCode = "OAuthCode",
         PeerCertificate = "PeerCertificate",
         SecurIdPinChange = "SecurIdPinChange",
         SecurIdPasscode = "SecurIdPasscode",
         SecurIdNextTokencode = "SecurIdNextTokencode",
         SecurIdWait = "SecurIdWait",
         AnonymousAuth = "AnonymousAuth",
         Disclaimer = "Disclaimer",
         SmartCardPinBlocked = "SmartCardPinBlocked",
         SmartCardReAuth = "SmartCardReAuth";
   }

   public enum AutoUpdateAction {
      Downloading,
      Extracting,
      Verifying,
      Installing
   }

   public enum CertificateState {
      Untrusted,
      Intermediate,
      Trusted
   }

   public enum CertificateVerifyMode {
      [Display(Name = "CertificateVerifyMode.Valid")]
      Valid,

      [Display(Name = "CertificateVerifyMode.Warn")]
      Warn,

      [Display(Name = "CertificateVerifyMode.Insecure")]
      Insecure
   }

   /// <summary>
   /// The values are explicit and NoDelay is -1, so default(DelayToMethod) is NextLogin (0), not
   /// NoDelay.
   /// </summary>
   public enum DelayToMethod {
      [Display(Name = "DelayToMethod.NoDelay")]
      NoDelay = -1,

      [Display(Name = "DelayToMethod.NextLogin")]
      NextLogin = 0,

      [Display(Name = "DelayToMethod.NextWeek")]
      NextWeek = 1,
   }

   /// <summary>
   /// MultiMonitor is 0, so it is the value of any DesktopLayout field that is not initialized.
   /// </summary>
   public enum DesktopLayout {
      [Display(Name = "DesktopLayout.MultiMonitor")]
      MultiMonitor,

      [Display(Name = "DesktopLayout.Fullscreen")]
      Fullscreen,

      [Display(Name = "DesktopLayout.WindowLarge")]
      WindowLarge,

      [Display(Name = "DesktopLayout.WindowSmall")]
      WindowSmall,

      [Display(Name = "DesktopLayout.Windowed")]
      Windowed
   }

   public enum EntitlementConnectionState {
      Unknown,
      Disconnected,
      Connected,
   }

   public enum EntitlementSource {
      Default,
      W365
   }

   public enum EntitlementType {
      Unknown,
      Desktop,
      Application
   }

   public enum ErrorTypes {
      NotSpecified,
      NotEntitled,
      Configuration,
      NotAuthenticated,
      KillSession,
      Tunnel
   }

   /// <summary>
   /// The integer codes are explicit: NotSpecified is -1, OK is 0, the named codes run from 1 to
   /// 26, and Others stands apart at 99. An int outside these values still casts to ExitCode
   /// without error but names no member.
   /// </summary>
   public enum ExitCode {
      NotSpecified = -1,
      OK = 0,
      InvalidServerURL = 1,
      AuthFailure = 2,
      TunnelFailure = 3,
      TaskFailure = 4,
      Timeout = 5,
      SmartCardRemoved = 6,
      LaunchItemNotFound = 7,
      UsbError = 8,
      InvalidArguments = 9,
      NotAuth = 10,
      LaunchFailure = 11,
      Uninstalling = 12,
      FipsSetError = 13,
      URIGPOConflict = 14,
      MonitorListOnly = 15,
      AddressUnresolved = 16,
      LaunchWS1Failure = 17,
      InvalidURIFormat = 18,
      CLIGPOConflict = 19,
      ServerConnetionFailed = 20,
      CertificateError = 21,
      UnhandledException = 22,
      IllegalOperation = 23,
      AnotherClientInstanceRunning = 24,
      ProtocolHandlerAppAlreadyRunning = 25,
      NotInCompliance = 26,
      Others = 99,
   };

   /// <summary>
   /// Members are numbered from 1 with no 0 member, so default(Features) names no feature. The
   /// values are plain integers, not bit flags, since TrueSSOUnlock (3) equals 1 | 2.
   /// </summary>
   public enum Features {
      LoginScreenLongevity = 1,
      SelectiveMonitorsForRDSHApps = 2,
      TrueSSOUnlock = 3,
      InstallShortcutsThenQuit = 4,
      CmdLineHandlingMultiVMS  = 5,
      DisableBufferWithoutAudio = 6,
      CodeDownload = 7,
      CodeMonitor = 8,
      ComplianceCheck = 9,
      Folders = 10,
      HideSecondaryServer = 11,
      UsbAutoConnectCustomList = 12,
      AgkSupport = 13,
      CodeDownloadV2 = 14,
      FEATURE_ADVANCE_ADD_SERVER = 15,
   }
}
