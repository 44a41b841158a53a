/*
 * Contract for a connection to one server. It offers read-only identity and status, settable login
 * and redirection options, and many get-only ElbelixEventT properties that carry progress, failure
 * and session payloads. Through its methods a caller can connect and disconnect, submit
 * credentials as SecureString, look up and control entitlements, and manage shortcuts, file
 * associations and user preferences. Each bool member carries MarshalAs U1 on its getter return or
 * setter parameter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixServer
   {
      /// <summary>
      /// Url, Name and Port are read-only; of the identity members only Guid can also be set.
      /// </summary>
      string Url { get; }
      string Name { get; }
      ushort Port { get; }
      string Guid { get; set; }
      /// <summary>
      /// Settable option flags such as AnonymousLoginEnabled and AlwaysUseNTLM sit beside read-only
      /// status flags such as IsLoggedIn; a caller can change only members that have a set
      /// accessor.
      /// </summary>
      bool AnonymousLoginEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool IsAnonymousAuthenticated { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsSamlAuthenticated { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsLoggedIn { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsHideServerInfo { [return: MarshalAs(UnmanagedType.U1)] get; }
      string Fingerprint { get; }
      string IconCacheDir { get; }
      bool LoginAsCurrentUserEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool LastLoginAsCurrentUser { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool AlwaysUseNTLM { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool AllowFallBackToNTLM { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      /// <summary>
      /// ClientMachinePrincipal and SamlArtifact are write-only plain strings, unlike
      /// IElbelixEntitlement.SamlArtifact, which is a SecureString.
      /// </summary>
      string ClientMachinePrincipal { set; }
      string SamlArtifact { set; }
      int PromptTimeBeforeIdleTimeout { get; set; }
      bool ListSmartCardCertsOnly { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool EnableSmartCardSSO { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool UsbRedirEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool HasPendingLaunch { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsLaunchingFailed { [return: MarshalAs(UnmanagedType.U1)] get; }
      string WorkspaceOneHostname { get; set; }
      bool TrueSSOUnlockEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool IsWs1Mode { [return: MarshalAs(UnmanagedType.U1)] get; }
      /// <summary>
      /// RecursiveUnlockEnabled and ShadowSessions have only setters, so their current values
      /// cannot be read back here.
      /// </summary>
      bool RecursiveUnlockEnabled {[param: MarshalAs(UnmanagedType.U1)] set; }
      bool IsReauthAvailable { [return: MarshalAs(UnmanagedType.U1)] get; }
      List<string> ShadowSessions { set; }
      /// <summary>
      /// Each event is a get-only ElbelixEventT&lt;T&gt; property, so the event object itself
      /// cannot be replaced; T is the payload type, which here is the server itself.
      /// </summary>
      ElbelixEventT<IElbelixServer> Connecting { get; }
      ElbelixEventT<IElbelixServer> Connected { get; }
      ElbelixEventT<IElbelixServer> Handoff { get; }
      /// <summary>
      /// Events typed with string, such as ConnectionFailed and the Broker, Tunnel and Error
      /// groups, deliver only a text payload.
      /// </summary>
      ElbelixEventT<string> ConnectionFailed { get; }
      /// <summary>
      /// AuthenticationRequired hands over an IElbelixAuthentication with AuthType, Error and
      /// Parameters; the Submit methods further down take credentials for several ElbelixAuthType
      /// kinds.
      /// </summary>
      ElbelixEventT<IElbelixAuthentication> AuthenticationRequired { get; }
      ElbelixEventT<IElbelixServer> Authenticating { get; }
      ElbelixEventT<string> AuthenticationFailed { get; }
      ElbelixEventT<IElbelixServer> LoggedIn { get; }
      ElbelixEventT<IElbelixServer> Loading { get; }
      ElbelixEventT<string> Loaded { get; }
      ElbelixEventT<string> IconReady { get; }
      ElbelixEventT<IElbelixServer> AllIconsReady { get; }
      ElbelixEventT<IElbelixServer> Locked { get; }
      ElbelixEventT<IElbelixServer> Unlocking { get; }
      ElbelixEventT<IElbelixServer> Unlocked { get; }
      ElbelixEventT<IElbelixServer> Launching { get; }
      ElbelixEventT<string> LaunchFailed { get; }
      ElbelixEventT<string> PrelaunchFailed { get; }
      ElbelixEventT<IElbelixServer> LaunchDone { get; }
      ElbelixEventT<IElbelixServer> LoggingOut { get; }
      ElbelixEventT<IElbelixServer> LoggedOut { get; }
      ElbelixEventT<IElbelixServer> Disconnected { get; }
      /// <summary>
      /// SessionCreated and SessionEnded carry an IElbelixSession, while SessionTrueSSOUnlock
      /// carries an ElbelixSessionTrueSSOUnlock value.
      /// </summary>
      ElbelixEventT<IElbelixSession> SessionCreated { get; }
      ElbelixEventT<ElbelixSessionTrueSSOUnlock> SessionTrueSSOUnlock { get; }
      ElbelixEventT<IElbelixSession> SessionEnded { get; }
      ElbelixEventT<IElbelixServer> IdleTimeoutWarning { get; }
      ElbelixEventT<IElbelixServer> IdleTimeout { get; }
      ElbelixEventT<IElbelixServer> BrokerSessionTimeout { get; }
      /// <summary>
      /// ShortcutsInstalled carries the same ElbelixShortcuts type that InstallShortcutsAsync
      /// takes, whereas ShortcutsUninstalled carries the server.
      /// </summary>
      ElbelixEventT<ElbelixShortcuts> ShortcutsInstalled { get; }
      ElbelixEventT<IElbelixServer> ShortcutsUninstalled { get; }
      ElbelixEventT<IElbelixServer> SmartCardRemoved { get; }
      ElbelixEventT<ElbelixSwitchProtocolInfo> LaunchSwitchProtocol { get; }
      ElbelixEventT<ElbelixLaunchRetryInfo> LaunchRetry { get; }
      ElbelixEventT<string> BrokerErrorConfiguration { get; }
      ElbelixEventT<string> BrokerErrorKillSession { get; }
      ElbelixEventT<string> BrokerErrorNotAuthenticated { get; }
      ElbelixEventT<string> BrokerErrorNotEntitled { get; }
      ElbelixEventT<string> ServerErrorNotInCompliance { get; }
      ElbelixEventT<string> ErrorWarning { get; }
      ElbelixEventT<string> ErrorGeneral { get; }
      /// <summary>
      /// Both association events carry ElbelixAppExtensions, the type that the register and
      /// unregister methods accept.
      /// </summary>
      ElbelixEventT<ElbelixAppExtensions> AppAssociationRegistered { get; }
      ElbelixEventT<ElbelixAppExtensions> AppAssociationUnregistered { get; }
      /// <summary>
      /// CertificateError supplies an IElbelixCertificateError with the error code, certificates,
      /// URL and connection.
      /// </summary>
      ElbelixEventT<IElbelixCertificateError> CertificateError { get; }
      ElbelixEventT<string> TunnelDisconnected { get; }
      ElbelixEventT<string> TunnelNetworkInterrupted { get; }
      ElbelixEventT<string> TunnelSocketError { get; }
      ElbelixEventT<string> TunnelReconnectDisallowed { get; }
      ElbelixEventT<string> TunnelGeneralError { get; }
      ElbelixEventT<IElbelixServer> GetAuthStatusDone { get; }
      ElbelixEventT<ElbelixLaunchRequest> PartnerAppLaunchRequest { get; }

      /// <summary>
      /// Connect takes a version string and, like Disconnect, returns its result as a one-byte
      /// bool.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)] bool Connect(string version);
      [return: MarshalAs(UnmanagedType.U1)] bool Disconnect();
      void CancelLaunchItemConnect();
      void RetryLaunch();
      void DownloadAllIcons();
      void LockSSO();
      [return: MarshalAs(UnmanagedType.U1)] bool UnlockSSO();
      void CancelUnlockSSO();

      /// <summary>
      /// RefreshLaunchItemList and RequestGetAuthStatus return nothing; GetAuthStatusDone is the
      /// event whose name matches the latter.
      /// </summary>
      void RefreshLaunchItemList();
      void RequestGetAuthStatus();
      /// <summary>
      /// GetCertificateState returns an ElbelixCertificateState, valued 1 to 3, and
      /// GetPeerCertificates returns an X509Certificate2Collection.
      /// </summary>
      ElbelixCertificateState GetCertificateState();
      X509Certificate2Collection GetPeerCertificates();
      /// <summary>
      /// The favorite list is read and written as a whole List&lt;string&gt;.
      /// </summary>
      List<string> GetFavoriteList();
      void SetFavoriteList(List<string> favoriteList);
      List<IElbelixEntitlement> GetEntitlements();
      /// <summary>
      /// LookupEntitlement takes either an id or a name in a single string;
      /// LookupEntitlementwithPattern takes a name plus a pattern.
      /// </summary>
      IElbelixEntitlement LookupEntitlement(string idOrName);
      IElbelixEntitlement LookupEntitlementwithPattern(string name, string pattern);
      /// <summary>
      /// RequireEntitlement takes an id, a name and an ElbelixEntitlementType (Desktop 0 or
      /// Application 1) and returns an IElbelixEntitlement.
      /// </summary>
      IElbelixEntitlement RequireEntitlement(string id, string name, ElbelixEntitlementType type);
      /// <summary>
      /// Desktop and application actions select their target by an id string and return a one-byte
      /// bool.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)] bool LogoffDesktop(string id);
      [return: MarshalAs(UnmanagedType.U1)] bool LogoffDesktopAndReconnect(string id);
      [return: MarshalAs(UnmanagedType.U1)] bool ResetDesktop(string id);
      [return: MarshalAs(UnmanagedType.U1)] bool RestartDesktop(string id);
      [return: MarshalAs(UnmanagedType.U1)] bool UnlockDesktop(string session, string ticket, SecureString secret);
      [return: MarshalAs(UnmanagedType.U1)] bool ResetApplication(string id);
      void AuthenticationCanceled();
      [return: MarshalAs(UnmanagedType.U1)] bool ContinueAuthentication();
      /// <summary>
      /// Each Submit method takes the credentials for one kind of prompt: passwords, passcodes,
      /// tokencodes and PINs as SecureString, and user names and domains as plain strings.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitAnonymousLogin(string user);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitKioskWindowsPassword(string user, SecureString password, string domain);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitWindowsPassword(string user, SecureString password, string domain);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitWindowsPasswordChange(string user, SecureString oldPassword, SecureString newPassword, SecureString confirmPassword);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitSecurIdPasscode(string user, SecureString passcode);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitSecurIdNextTokencode(SecureString nextTokencode);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitSecurIdPinChange(SecureString newPin, SecureString confirmPin);
      [return: MarshalAs(UnmanagedType.U1)] bool SubmitSmartCardAuth(SecureString pin, string usernameHint);
      [return: MarshalAs(UnmanagedType.U1)] bool IsAutoConnectTo(string entitlement);
      void SetAutoConnectTo(string entitlement, [MarshalAs(UnmanagedType.U1)] bool autoConnect);
      [return: MarshalAs(UnmanagedType.U1)] bool IsShortcutsConfigured();
      /// <summary>
      /// Shortcut installation exists only in async form, while uninstallation has both async and
      /// synchronous forms, all taking ElbelixShortcuts.
      /// </summary>
      void InstallShortcutsAsync(ElbelixShortcuts shortcuts);
      void UninstallShortcutsAsync(ElbelixShortcuts shortcuts);
      void UninstallShortcuts(ElbelixShortcuts shortcuts);
      /// <summary>
      /// App associations come in synchronous and async pairs for both registering and
      /// unregistering.
      /// </summary>
      void RegisterAppAssociations(ElbelixAppExtensions appExtensions);
      void RegisterAppAssociationsAsync(ElbelixAppExtensions appExtensions);
      void UnregisterAppAssociations(ElbelixAppExtensions appExtensions);
      void UnregisterAppAssociationsAsync(ElbelixAppExtensions appExtensions);
      /// <summary>
      /// User preferences are read and written as string values keyed by a preference name.
      /// </summary>
      string GetUserPreference(string preference);
      void SetUserPreference(string preference, string value);
   }
}
