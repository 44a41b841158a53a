/*
 * Contract of the application-level handler: lifecycle calls (Startup, Shutdown, OnExit), client
 * commands (quit, show, hide, about, settings) and one callback per server, session,
 * authentication, download and error event. Callbacks take the event's argument object when one
 * exists, otherwise the affected IServer or ISession, or nothing.
 */
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IApplicationService
    {
        /// <summary>
        /// Read by callers before they show the main window.
        /// </summary>
        bool CanShowMainWindow { get; }

        void Startup();

        void Shutdown();

        void OnExit();

        void OnClientQuit();

        void OnClientShow();

        void OnClientHide();

        void OnClientAbout();

        void OnClientSettings();

        /// <summary>
        /// The idle warning gets its event arguments, while the idle timeout itself gets only the
        /// affected server.
        /// </summary>
        void OnServerIdleTimeoutWarn(IdleTimeoutWarningEventArgs args);

        void OnServerIdleTimeout(IServer server);

        /// <summary>
        /// The broker session timeout pair follows the same split: a warning with its arguments,
        /// then the timeout with its own arguments.
        /// </summary>
        void OnServerTimeoutWarn(BrokerSessionTimeoutWarningEventArgs args);

        void OnServerTimeout(BrokerTimeoutEventArgs args);

        void OnCodeMonitorError(CodeMonitorErrorEventArgs args);

        void OnServerShortcutsConfirm(IServer server);

        void OnServerEntitlementNotFound();

        void OnSmartCardRemoved(IServer server);

        void OnServerDisconnectRequest(ServerDisconnectRequestEventArgs args);

        void OnServerLoggingOffDesktop(LogoffDesktopRequestEventArgs args);

        void OnServerResetingDesktop(ResetDesktopRequestEventArgs args);

        void OnServerRestartingDesktop(RestartDesktopRequestEventArgs args);

        void OnServerError(ServerGeneralErrorEventArgs args);

        void OnUnsupportedVersionError(BrokerUnsupportedVersionErrorEventArgs args);

        void OnServerWarning(ServerGeneralWarningEventArgs args);

        void OnServerSwitchProtocol(SwitchProtocolEventArgs args);

        void OnServerRestrictClientVersionWarn(ClientVersionWarningEventArgs args);

        void OnServerConnecting(IServer server);

        void OnServerConnected(IServer server);

        void OnServerConnectionFailed(ConnectionFailedEventArgs args);

        /// <summary>
        /// Receives the authentication screen to display rather than an event argument object.
        /// </summary>
        void OnServerAuthenticate(IAuthenticationScreen screen);

        void OnServerAuthenticationFailed(ServerAuthenticationFailedEventArgs args);

        void OnServerLoaded(IServer server);

        void OnServerLoggedIn(IServer server);

        void OnServerLoggingOut(IServer server);

        void OnServerAuthenticating(ServerAuthenticatingEventArgs args);

        void OnServerLoggedOut(IServer server);

        void OnSessionLaunching(SessionLaunchingEventArgs args);

        void OnSessionLaunchFailed(LaunchFailedEventArgs args);

        void OnSessionConnected(ISession session);

        void OnSessionDisconnected(SessionDisconnectedEventArgs args);

        void OnServerNotInComplianceError(NotInComplianceErrorEventArgs args);

        void OnServerCertificateError(ServerCertificateErrorEventArgs args);

        void OnServerReAuthCanceled(IServer server);

        void OnSessionLaunchCancelled(IServer server);

        void OnNewServerAdding();

        void OnNewServerCancelled();

        /// <summary>
        /// The only member taking Prism NavigationParameters, which carry the navigation target's
        /// parameters.
        /// </summary>
        void OnServerSettings(NavigationParameters parameters);

        void OnServerHome(IServer server);

        void OnServerRefreshed(IServer server);

        void OnServerUnlocking(IServer server);

        void OnNetworkValidationFailed(NetworkValidationFailedEventArgs args);
    }
}
