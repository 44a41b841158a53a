using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;



namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// One connection server; covers sign-in, entitlements, sessions, launches, shortcuts and app
   /// associations.
   /// </summary>
   public interface IServer {
      string Name { get; }

      string Description { get; }

      Preferences.IServerPreference ServerPreference { get; }

      Preferences.IPreference Preference { get; }

      System.Uri Uri { get; }

      CertificateState ServerTrustState { get; }

      IServerConnection ServerConnection { get; }

      IParametricPreference ParametricPreference { get; }

      /// <summary>
      /// Names of the signed-in user as reported by the server.
      /// </summary>
      string SignedInUPN { get; }
      string SignedInUserName { get; }

      IList<IEntitlement> GetEntitlements();

      IList<string> GetEntitlementFolders();

      bool UpdateEntitlementFolder(string oldFolderName, string newFolderName, IList<string> entitlementIds);

      bool IsEntitlementFoldersEnabled { get; }

      bool IsAnonymousAuthenticated { get; }

      bool IsWS1Access { get; }

      SecureString SamlArtifact { get; set; }

      bool IsSamlAuthenticated { get; }

      bool IsLoggedIn { get; }

      bool IsHideServerInfo { get; }

      /// <summary>
      /// EnforcedLaunchEnabled can be set by callers to force launching.
      /// </summary>
      bool EnforcedLaunchEnabled { get; set; }

      bool HasPendingLaunch { get; }

      bool IsLaunchingFailed { get; }

      /// <summary>
      /// Gets the workspace one hostname configured in the broker.
      /// </summary>
      string WorkspaceOneHostname { get; }

      bool IsPreLaunchAllowed { get; }

      bool SingleAutoConnectEnabled { get; }

      /// <summary>
      /// Marks that the user agreed to the GetStuffBack reconnect.
      /// </summary>
      bool GetStuffBackConfirmed { get; set; }
      ApplicationReconnectBehavior AppReconnectBehavior { get; }
      IApplicationResumptionMonitor ApplicationResumptionMonitor { get; }

      IList<string> GetFavoriteList();
      void SetFavoriteList(IList<string> favoriteList);


      /// <summary>
      /// Gets or sets the last type of the used view.
      /// </summary>
      /// <value>
      /// The last type of the used view.
      /// </value>
      string LastUsedViewType {
         get;
         set;
      }

      /// <summary>
      /// Gets the last used desktop, which is also a connected desktop.
      /// null if none exists.
      /// </summary>
      /// <value>
      /// The last used desktop.
      /// </value>
      string LastUsedDesktop { get; }

      RemoteProtocol? GlobalPreferredProtocol { get; set; }

      X509Certificate2Collection PeerCertificates { get; }

      /// <summary>
      /// Sessions is the live list, and the IEnumerable members are filtered views of it.
      /// </summary>
      System.Collections.Generic.List<ISession> Sessions { get; }
      System.Collections.Generic.IEnumerable<ISession> MeaningfulSessions { get; }

      /// <summary>
      /// Proceeds to connection.
      /// </summary>
      /// <param name="secondaryConnection">The secondary connection object whose Proceed method will be called after reconnection.</param>
      // To avoid auth flows overlapping with each other, we introduce this new API ProceedToConnection to allow subscribers to get notified after the reconnect has finished, i.e. after OnAuthenticated has been called on the subscribers.
      void ProceedToConnection(ISecondaryConnection secondaryConnection);

      System.Collections.Generic.IEnumerable<ISession> SessionsToForceLogoffAfterDisconnection { get; }

      bool HasMeaningfulForeverSession { get; }
      bool HasDesktopSession { get; }

      /// <summary>
      /// Gets or sets a value indicating whether [broker session timed out with forever session existing].
      /// vmcs has reestablished broker tunnel and authenticated with the broker, but the broker returns timeout in the response. 
      /// This means the broker is requesting to discard the corresponding session. 
      /// However, forever session exists, so we ignore it unless this foreever session gets quit.
      /// For such secure broker connection, the first response has to be the timeout because of echange nonce required by AES ECB.
      /// </summary>
      /// <value>
      ///   <c>true</c> if [broker session timed out with forever session existing]; otherwise, <c>false</c>.
      /// </value>
      bool BrokerSessionTimedOutWithForeverSessionExisting { get; set; }

      System.Collections.Generic.IEnumerable<IEntitlement> MeaningfulApplicationSessions { get; }

      System.Collections.Generic.IEnumerable<ISession> MultiLaunchSessions { get; }

      /// <summary>
      /// Gets a value indicating whether [workspace one mode].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [workspace one mode]; otherwise, <c>false</c>.
      /// </value>
      bool IsWs1Mode { get; }

      bool IsReauthAvailable { get; }

      bool HideClientAfterLaunchSession { get; }

      /// <summary>
      /// Lookups may return null, while RequireEntitlement always returns a valid entitlement.
      /// </summary>
      IEntitlement LookupEntitlement(string idOrName);

      IEntitlement LookupEntitlementwithPattern(string name, string pattern);

      /// <summary>
      /// to gurantee the returned entitlement is always valid
      /// </summary>
      /// <param name="id"></param>
      /// <param name="name"></param>
      /// <param name="type"></param>
      /// <returns></returns>
      IEntitlement RequireEntitlement(string id, string name, EntitlementType type);

      ISession LookupSession(string id);

      /// <summary>
      /// sent broker to request to get app/desk list; sent workspaceone to request app list only
      /// </summary>
      void ProcessEntitlementRequest();

      bool IsAutoConnectTo(string id);

      void SetAutoConnect(string id, bool autoConnect);

      /// <summary>
      /// Connect takes an optional parsed preference; Disconnect with signOut also ends the
      /// sign-in.
      /// </summary>
      bool Connect(IParametricPreference parametricPreference = null);
      bool Disconnect(bool signOut = false);

      /// <summary>
      /// Gets upon launch requests and tunnel connections back.
      /// </summary>
      void GetStuffBack();

      void RequestEntitlementAction(IEntitlementAction request);
      void CancelEntitlementActions();

      /// <summary>
      /// RequestLaunch carries the launch preferences and Launch starts the entitlement directly.
      /// </summary>
      bool RequestLaunch(IEntitlement entitlement, IParametricPreference parametricPreference);
      bool Launch(IEntitlement entitlement);

      bool RequestPreLaunch(IEntitlement entitlement);
      /// <summary>
      /// canExitClient allows the client to exit after the connect is cancelled.
      /// </summary>
      void CancelLaunchItemConnect(bool canExitClient = true);
      void RetryLaunch();

      bool ResetDesktop(string entitlementId);

      bool RestartDesktop(string entitlementId);

      bool LogoffDesktop(string entitlementId);

      bool LogoffDesktopAndReconnect(string entitlementId);

      void AuthenticationCanceled();
      bool ContinueAuthentication();

      /// <summary>
      /// Each Submit method answers one sign-in screen; secrets are passed as SecureString.
      /// </summary>
      bool SubmitKioskWindowsPassword(string user, SecureString password, string domain);

      bool SubmitWindowsPassword(string user, SecureString password, string domain);

      bool SubmitWindowsPasswordChange(string user, SecureString oldPassword, SecureString newPassword, SecureString confirm);

      bool SubmitSecurIdPasscode(string user, SecureString passcode);

      bool SubmitSecurIdNextTokencode(SecureString nextTokencode);

      bool SubmitSecurIdPinChange(SecureString newPin, SecureString confirmPin);

      bool SubmitAnonymousLogin(string user);

      bool SubmitSmartCardAuth(SecureString pin, string usernameHint);

      /// <summary>
      /// The version is passed along unchanged to the OAuth flow.
      /// </summary>
      bool SubmitOAuthCode(string code, string tenantDomain, string redirectUri, int version);

      bool SubmitOAuthRefreshToken(SecureString token, string tenantDomain);

      /// <summary>
      /// Requests the authentication URL
      /// </summary>
      /// <param name="redirectUrl">The redirect URL</param>
      /// <param name="tenantDomain">The tenant domain</param>
      /// <returns>true if success</returns>
      bool RequestAuthUrl(string redirectUrl, string tenantDomain);
      /// <summary>
      /// Revokes a one-time partner sign-in token.
      /// </summary>
      void RevokeOta(SecureString ota);

      bool IsShortcutsConfigured();

      /// <summary>
      /// Install desktop shortcuts & start menu folder for all entitlements.
      /// </summary>
      void InstallShortcuts();
      /// <summary>
      /// The Async variants return before the work is complete.
      /// </summary>
      void UninstallShortcuts();

      /// <summary>
      /// Uninstalls the shortcuts asynchronous.
      /// </summary>
      void UninstallShortcutsAsync();

      /// <summary>
      /// Used to get user confirmation to install shortcuts.
      /// </summary>
      /// <param name="allowed"></param>
      void UserConfirmedShortcutsInstall(bool allowed);

      void RegisterAppAssociations();
      void RegisterAppAssociationsAsync();

      void UnregisterAppAssociations();
      void UnregisterAppAssociationsAsync();

      /// <summary>
      /// Requests the entitlement list only if last time so long (given by Refresh app/desktop list ticks)
      /// </summary>
      /// <param name="forcibly">whether or not ignore timer</param>
      void RequestRefreshLaunchItemList(bool forcibly);
      /// <summary>
      /// Refreshes the list without the interval check.
      /// </summary>
      void RefreshLaunchItemList();

      void ResetAllApplicationSessions();
      void ResetAppSession(string id);
      /// <summary>
      /// Unlocks the desktop for the given session, using a ticket and a secret.
      /// </summary>
      void UnlockDesktop(string sessionGUID, string ticket, SecureString secret);

      /// <summary>
      /// Should show application resumption prompt
      /// </summary>
      /// <returns></returns>
      bool ShouldShowResumptionPrompt();

      /// <summary>
      /// A null isReAuthentication leaves it unspecified.
      /// </summary>
      void CancelLogin(bool? isReAuthentication = null);
      /// <summary>
      /// Shadow sessions are tracked by session id.
      /// </summary>
      void AddShadowSession(string sessionId);
      void RemoveShadowSession(string sessionId);
      bool ContainsShadowSession(string sessionId);

      void RequestGetAuthStatus();

      /// <summary>
      /// Starts installing the custom files with the given ids; see GetInstallationFileInfo for
      /// their state.
      /// </summary>
      bool StartFileInstallation(IList<string> ids);
      IList<IInstallationFileInfo> GetInstallationFileInfo();
   }
}
