/*
 * Defines the contract for one server connection. It combines configuration and
 * authentication-state properties with commands to connect, authenticate, launch and manage
 * entitlements, and with a large set of get-only ElbelixEventT events. Commands return a bool,
 * void or a looked-up value. Outcomes of asynchronous work, such as authentication status, icon
 * downloads, shortcut, association and file installation changes, are reported through the events.
 * Each event's payload is either the server itself, a string message or a dedicated info type.
 * Every bool in the contract, whether a property, return value or parameter, carries MarshalAs U1,
 * so it crosses a native boundary as a single byte.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace EvteTo.Elbelix.Client.SDK
{
    public interface IElbelixServer
    {
        string Url { get; }
        string Name { get; }
        ushort Port { get; }
        /// <summary>
        /// Guid and LaunchingUri are settable, while Url, Name, Port and EffectiveUrl are
        /// read-only, so the address a server was created with cannot be changed through this
        /// interface.
        /// </summary>
        string Guid { get; set; }
        string EffectiveUrl { get; }
        string LaunchingUri { get; set; }
        /// <summary>
        /// The get/set bools configure login behaviour. The Is… and Last… bools are read-only and
        /// only report state.
        /// </summary>
        bool AnonymousLoginEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool IsAnonymousAuthenticated { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool IsSamlAuthenticated { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool IsLoggedIn { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool IsHideServerInfo { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool AzureActiveDirectoryLoginVADCEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        /// <summary>
        /// This string is set-only, so the value can be supplied but never read back through this
        /// contract. ClientMachinePrincipal and SamlArtifact follow the same pattern.
        /// </summary>
        string AzureActiveDirectoryClientId { set; }
        string AzureActiveDirectoryDeviceResourceUriPrefix { set; }
        bool AzureActiveDirectoryLoginVADCAlwaysPrompt { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool AzureActiveDirectoryLogin { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool LoginAsCurrentUserEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool LastLoginAsCurrentUser { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool AlwaysUseNTLM { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool AllowFallBackToNTLM { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        string ClientMachinePrincipal { set; }
        string SamlArtifact { set; }
        /// <summary>
        /// This is a plain int with no range enforced by the interface.
        /// </summary>
        int PromptTimeBeforeIdleTimeout { get; set; }

        /** List smart card certificates only. */
        bool ListSmartCardCertsOnly { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        /** Enable SSO for smart card users. */
        bool EnableSmartCardSSO { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool UsbRedirectionEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool HasPendingLaunch { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool IsLaunchingFailed { [return: MarshalAs(UnmanagedType.U1)] get; }
        string WorkspaceOneHostname { get; set; }
         bool IsWs1Mode { [return: MarshalAs(UnmanagedType.U1)] get; }
         bool TitanEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
         bool IsTitanMode { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool TrueSSOUnlockEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        /// <summary>
        /// The bool is set-only, so only the parameter side carries the U1 attribute.
        /// </summary>
        bool RecursiveUnlockEnabled { [param: MarshalAs(UnmanagedType.U1)] set; }
        bool IsReauthAvailable { [return: MarshalAs(UnmanagedType.U1)] get; }
        string SignedInUser { get; }
        string SignedInUserName { get; }
        /// <summary>
        /// The token is returned as a SecureString rather than a string, which keeps it out of an
        /// ordinary immutable managed string.
        /// </summary>
        SecureString RefreshToken { get; }
        List<string> CollaborationSessions { set; }
        // This maintains the server connection.
        [return: MarshalAs(UnmanagedType.U1)] bool Connect();
        // Removes the connection to the server.
        [return: MarshalAs(UnmanagedType.U1)] bool Disconnect([MarshalAs(UnmanagedType.U1)] bool fullyLogout);
        /// <summary>
        /// Each event is exposed as a get-only ElbelixEventT, so callers subscribe to the instance
        /// and cannot replace it.
        /// </summary>
        ElbelixEventT<IElbelixServer> Connecting { get; }
        ElbelixEventT<IElbelixServer> Connected { get; }
        ElbelixEventT<IElbelixServer> Handoff { get; }
        /// <summary>
        /// Failure-style events carry a string message, while progress events carry the
        /// IElbelixServer that raised them, so one handler can serve several servers.
        /// </summary>
        ElbelixEventT<string> ConnectionFailed { get; }
        ElbelixEventT<IElbelixAuthentication> AuthenticationRequired { get; }
        ElbelixEventT<IElbelixServer> Authenticating { get; }
        ElbelixEventT<string> AuthenticationFailed { get; }
        ElbelixEventT<IElbelixServer> LoggedIn { get; }
        ElbelixEventT<IElbelixServer> Loaded { get; }

        /** Issues a single async request to download all item icons. */
        void DownloadAllIcons();
        void LockSSO();
        [return: MarshalAs(UnmanagedType.U1)] bool UnlockSSO();
        void CancelUnlockSSO();
        void RefreshLaunchItemList();
        ElbelixEventT<string> IconReady { get; }
        ElbelixEventT<IElbelixServer> AllIconsReady { get; }
        ElbelixEventT<IElbelixServer> FileInstallInfoAllReady { get; }
        ElbelixEventT<IElbelixInstallationInfo> FileInstallDone { get; }
        ElbelixEventT<IElbelixServer> FileInstallAllDone { get; }
        // Client common
        ElbelixEventT<string> NetworkValidationFailed { get; }
        // Notification the desktop/application client has been locked and will
        // reconnect the server.
        ElbelixEventT<IElbelixServer> Locked { get; }
        // Notification that the client is unlocking and will reconnect to the
        // server.
        ElbelixEventT<IElbelixServer> Unlocking { get; }
        // Notification that the client is done unlocking and has reconnected to the
        // server.
        ElbelixEventT<IElbelixServer> Unlocked { get; }
        // Application Client
        ElbelixEventT<IElbelixEntitlement> Launching { get; }
        ElbelixEventT<string> LaunchFailed { get; }
        ElbelixEventT<string> PrelaunchFailed { get; }
        ElbelixEventT<IElbelixServer> LaunchDone { get; }

        // UI client
        [return: MarshalAs(UnmanagedType.U1)] bool Disconnect();
        ElbelixEventT<IElbelixServer> LoggingOut { get; }
        ElbelixEventT<string> LogoutRequired { get; }
        ElbelixEventT<IElbelixServer> LoggedOut { get; }
        ElbelixEventT<IElbelixSession> SessionCreated { get; }
        ElbelixEventT<IElbelixServer> SessionConnected { get; }
        ElbelixEventT<ElbelixSessionTrueSSOUnlock> SessionTrueSSOUnlock { get; }
        ElbelixEventT<IElbelixSession> SessionEnded { get; }
        ElbelixEventT<IElbelixServer> IdleTimeoutWarning { get; }
        ElbelixEventT<IElbelixServer> IdleTimeout { get; }
        ElbelixEventT<ElbelixBrokerSessionTimeoutWarning> BrokerSessionTimeoutWarning { get; }
        ElbelixEventT<string> BrokerSessionTimeout { get; }
        ElbelixEventT<ElbelixShortcuts> ShortcutsInstalled { get; }
        ElbelixEventT<IElbelixServer> ShortcutsUninstalled { get; }

        ElbelixEventT<IElbelixServer> SmartCardRemoved { get; }
        ElbelixEventT<ElbelixSwitchProtocolInfo> LaunchSwitchProtocol { get; }
        ElbelixEventT<ElbelixLaunchRetryInfo> LaunchRetry { get; }
        ElbelixEventT<string> BrokerErrorConfiguration { get; }
        // Disconnecting server for error
        ElbelixEventT<string> BrokerErrorKillSession { get; }
        ElbelixEventT<string> BrokerErrorNotAuthenticated { get; }
        ElbelixEventT<string> BrokerErrorNotEntitled { get; }
        ElbelixEventT<string> ServerErrorNotInCompliance { get; }
        ElbelixEventT<string> ErrorWarning { get; }
        ElbelixEventT<string> ErrorGeneral { get; }
        ElbelixEventT<string> ErrorCodeMonitor { get; }
        // Broker version is incompatible with client version
        ElbelixEventT<string> BrokerErrorUnsupportedClientVersion { get; }
        // Broker restricting client version
        ElbelixEventT<string> BrokerWarningRestrictedClientVersion { get; }
        ElbelixEventT<ElbelixAppExtensions> AppAssociationRegistered { get; }
        ElbelixEventT<ElbelixAppExtensions> AppAssociationUnregistered { get; }

        // Unable to verify the server certificate.
        ElbelixEventT<IElbelixCertificateError> CertificateError { get; }
        // Disconnected from the tunnel
        ElbelixEventT<string> TunnelDisconnected { get; }
        // Tunnel connection interrupted by network change
        ElbelixEventT<string> TunnelNetworkInterrupted { get; }
        // Tunnel connection interrupted by socket error
        ElbelixEventT<string> TunnelSocketError { get; }
        // Tunnel connection cannot be reconnected
        ElbelixEventT<string> TunnelReconnectDisallowed { get; }
        // Encounter a general tunnel error.
        ElbelixEventT<string> TunnelGeneralError { get; }
        /// <summary>
        /// The request returns nothing; its outcome is delivered through GetAuthStatusDone. Attach
        /// a handler before calling to be sure of receiving it.
        /// </summary>
        void RequestGetAuthStatus();
        ElbelixEventT<IElbelixServer> GetAuthStatusDone { get; }

        // Activator.
        // Partner app is requesting launching via Elbelix protocol.
        ElbelixEventT<ElbelixLaunchRequest> PartnerAppLaunchRequest { get; }
        // Functions
        ElbelixCertificateState GetCertificateState();
        /// <summary>
        /// Certificates come back as an X509Certificate2Collection, so callers can inspect them
        /// with the standard .NET certificate types.
        /// </summary>
        X509Certificate2Collection GetPeerCertificates();
        /// <summary>
        /// Favorites are read and written as whole List&lt;string&gt; values; this contract has no
        /// per-item add or remove.
        /// </summary>
        List<string> GetFavoriteList();
        void SetFavoriteList(List<string> favoriteList);
        List<IElbelixEntitlement> GetEntitlements();
        List<string> GetEntitlementFolders();
        /// <summary>
        /// The method takes the old and new folder names together with entitlement ids as an
        /// IList&lt;string&gt;. IsItemFoldersEnabled is the separate capability check.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool UpdateItemFolder(string oldName, string newName, IList<string> entitlementIds);
        [return: MarshalAs(UnmanagedType.U1)] bool IsItemFoldersEnabled();
        /// <summary>
        /// A single idOrName string accepts either form, so the same lookup serves callers holding
        /// an id or a name. The pattern overload adds a second matching string.
        /// </summary>
        IElbelixEntitlement LookupEntitlement(string idOrName);
        IElbelixEntitlement LookupEntitlementwithPattern(string idOrName, string pattern);
        /// <summary>
        /// Unlike the lookups, this method takes id, name and ElbelixEntitlementType together.
        /// </summary>
        IElbelixEntitlement RequireEntitlement(string id, string name, ElbelixEntitlementType type);
        /// <summary>
        /// Launch returns only a bool. Launching, LaunchFailed, PrelaunchFailed, LaunchDone and
        /// LaunchRetry are the launch-related events declared above.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool Launch(IElbelixEntitlement entitlement);

        // Cancels a pending launch.
        void CancelLaunchItemConnect();
        // Pre-launches an item, then invokes a pending launch.
        [return: MarshalAs(UnmanagedType.U1)] bool PreLaunch(IElbelixEntitlement entitlement);
        // Retries timeout/connection failure launching.
        void RetryLaunch();
        /// <summary>
        /// Desktop actions address their target with the same idOrName string form that
        /// LookupEntitlement accepts.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool LogoffDesktop(string idOrName);
        [return: MarshalAs(UnmanagedType.U1)] bool LogoffDesktopAndReconnect(string idOrName);
        [return: MarshalAs(UnmanagedType.U1)] bool ResetDesktop(string idOrName);
        [return: MarshalAs(UnmanagedType.U1)] bool RestartDesktop(string idOrName);
        /// <summary>
        /// Only the secret is a SecureString; session and ticket are passed as plain strings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool UnlockDesktop(string session, string ticket, SecureString secret);
        [return: MarshalAs(UnmanagedType.U1)] bool ResetAppSession(string idOrName);
        void AuthenticationCanceled();
        [return: MarshalAs(UnmanagedType.U1)] bool ContinueAuthentication();
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitAnonymousLogin(string user);
        /// <summary>
        /// Credential submissions keep passwords, passcodes and PINs in SecureString, while user
        /// and domain names stay plain strings. Each submission returns a U1 bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitKioskWindowsPassword(string user, SecureString password, string domain);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitWindowsPassword(string user, SecureString password, string domain);
        /// <summary>
        /// The old, new and confirmation passwords are passed as separate SecureStrings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitWindowsPasswordChange(string user, SecureString oldPassword, SecureString newPassword, SecureString confirmPassword);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitSecurIdPasscode(string user, SecureString passcode);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitSecurIdNextTokencode(SecureString nextTokencode);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitSecurIdPinChange(SecureString newPin, SecureString confirmPin);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitSmartCardAuth(SecureString pin, string usernameHint);
        /// <summary>
        /// Auto-connect is keyed by an entitlement string. SetAutoConnectTo is the matching setter
        /// and takes a U1 bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool IsAutoConnectTo(string entitlement);
        void SetAutoConnectTo(string entitlement, [MarshalAs(UnmanagedType.U1)] bool autoConnect);
        [return: MarshalAs(UnmanagedType.U1)] bool IsShortcutsConfigured();
        /// <summary>
        /// Shortcuts can be installed asynchronously and uninstalled either asynchronously or
        /// synchronously, all taking ElbelixShortcuts. That is the same payload type
        /// ShortcutsInstalled carries.
        /// </summary>
        void InstallShortcutsAsync(ElbelixShortcuts shortcuts);
        void UninstallShortcutsAsync(ElbelixShortcuts shortcuts);
        void UninstallShortcuts(ElbelixShortcuts shortcuts);
        /// <summary>
        /// Associations come in synchronous and async register and unregister forms, all taking
        /// ElbelixAppExtensions. That is the payload type of AppAssociationRegistered and
        /// AppAssociationUnregistered.
        /// </summary>
        void RegisterAppAssociations(ElbelixAppExtensions appExtensions);
        void RegisterAppAssociationsAsync(ElbelixAppExtensions appExtensions);
        void UnregisterAppAssociations(ElbelixAppExtensions appExtensions);
        void UnregisterAppAssociationsAsync(ElbelixAppExtensions appExtensions);
        /// <summary>
        /// Preferences are exchanged as string key/value pairs, with no typed conversion at this
        /// level.
        /// </summary>
        string GetUserPreference(string preference);
        void SetUserPreference(string preference, string value);
        /// <summary>
        /// Each OAuth call takes the tenant domain. SubmitOAuthCode also takes the redirect URI and
        /// an int version, and the refresh token is passed as a SecureString.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool RequestAuthUrl(string redirectUrl, string tenantDomain);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitOAuthCode(string code, string tenantDomain, string redirectUri, int version);
        [return: MarshalAs(UnmanagedType.U1)] bool SubmitOAuthRefreshToken(SecureString token, string tenantDomain);
        /// <summary>
        /// The method returns void, so revocation reports no result through this call.
        /// </summary>
        void RevokeOta(SecureString ota);
        /**
     * This API allows client to ask the SDK to install off-line tips file. Notice that is an asynchronous call,
     * please listen to INSTALL_DONE/INSTALL_ALL_DONE event for progress and error handling.
     *
     * @param ids is a [] of UUID strings.
     * @return false means failed to issue an installation request.
     */
        [return: MarshalAs(UnmanagedType.U1)] bool StartFileInstallation(IList<string> ids);
        /// <summary>
        /// The file info list is returned as an IList, separate from the IList&lt;string&gt; of ids
        /// that StartFileInstallation takes.
        /// </summary>
        IList<IElbelixInstallationFileInfo> GetInstallationFileInfo();
    }
}
