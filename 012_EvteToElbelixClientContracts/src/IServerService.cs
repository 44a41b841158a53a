/*
 * Central contract for working with servers. Its settable state is the Current server and two
 * background flags. It has lifecycle calls (Startup, Shutdown, Uninstall), lookup calls (GetAll,
 * Resolve) and request entry points for connecting, disconnecting, entitlement actions and pending
 * work. Most remaining members are notifications named after connection, authentication, install,
 * launch, logout and error stages. Each of those passes the IServer it concerns, so one service
 * can track several servers at once. The interface itself fixes no order among these calls.
 */
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IServerService
    {
        IServer Current { get; set; }

        bool IsBackgroundEnforced { get; set; }
        bool IsBackground { get; set; }

        void Uninstall();
        void Startup();
        /// <summary>
        /// Returns a bool result; callers that omit forcibly get true.
        /// </summary>
        bool Shutdown(bool forcibly = true);

        IList<IServer> GetAll();
        IServer Resolve(Uri uri);

        /// <summary>
        /// Takes an IServerAction rather than an IServer, so the request object carries its own
        /// target, and reports a bool outcome.
        /// </summary>
        bool RequestConnect(IServerAction connectRequest);
        void RequestDisconnect(IServer server, bool signOut = false);

        bool ProcessPendingAction();
        void CancelPendingActions();

        void RequestEntitlementAction(IEntitlementAction request);
        void DeleteServer(IServer server);

        void BrowseEntitlement(IServer server, IEntitlement entitlement);

        /// <summary>
        /// From here on, most members are notifications carrying the IServer concerned; error-style
        /// ones add a string message, while AuthenticationRequired takes an authentication screen
        /// instead of a server.
        /// </summary>
        void Connecting(IServer server);
        void Connected(IServer server);
        void AuthenticationRequired(IAuthenticationScreen authenticationScreen);
        void Authenticating(IServer server);
        void OnFileInstallInfoAllReady(IServer server);
        void OnFileInstallDone(IServer server, IInstallationInfo installationInfo);
        void OnFileInstallAllDone(IServer server);
        void LoggedIn(IServer server);
        void EntitlementsUpdated(IServer server);
        void WarnClientVersionRestricted(IServer server, string warning);
        void EntitlementLaunching(IServer server, IEntitlement entitlement);
        void Unlocking(IServer server);
        void LoggingOut(IServer server);
        void LogoutRequired(IServer server, string logoutUrl);
        void LoggedOut(IServer server);
        void ConnectionFailed(IServer server, string error);
        void AuthenticationFailed(IServer server, string error);
        void GeneralError(IServer server, string error);
        void CodeMonitorError(IServer server, string error);
        void LaunchFailed(IServer server, string error);
        void PrelaunchFailed(IServer server, string error);
        void NotInComplianceError(IServer server, string error);
        void ServerTimedOut(IServer server, string message);
        void SessionConnected(IServer server);
        void AllSessionsEnded(IServer server);
        void NotEntitledError(IServer server, string error);
        void UnsupportedVersionError(IServer server, string error);
        void KillSessionError(IServer server, string error);
        void ConfigurationError(IServer server, string error);
        void NotAuthenticatedError(IServer server, string error);
        void Warning(IServer server, string error);
        /// <summary>
        /// The int gives the prompt time before timeout; the signature fixes no unit.
        /// </summary>
        void IdleTimeoutWarning(IServer server, int promptTimeBeforeTimeout);
        void IdleTimeout(IServer server);
        void TunnelNetwworkInterrupted(IServer server, string error);
        void TunnelSocketError(IServer server, string error);
        void TunnelDisconnectAndLogOff(IServer server, string error);
        void EntitlementLaunchCancelled(IServer server, bool canExitClient = true);
        /// <summary>
        /// Carries the entitlement id and an unsigned retry timeout in seconds, so the timeout
        /// cannot be negative.
        /// </summary>
        void EntitlementLaunchRetrying(IServer server, string id, uint retryTimeoutSeconds);
        void Cancelled();
        /// <summary>
        /// Handoff and TrueSSOUnlock return bool, unlike the void notifications; TrueSSOUnlock
        /// receives its ticket as a SecureString.
        /// </summary>
        bool Handoff(IServer server, IParametricPreference parametricPreference);
        bool TrueSSOUnlock(IServer server, string name, string session, System.Security.SecureString ticket);
        void GrabLastLaunchedDesktop();
        void ShowClient();
        void GetAuthStatusDone(IServer server);
        void NetworkValidationFailed(IServer server, string message);
    }
}
