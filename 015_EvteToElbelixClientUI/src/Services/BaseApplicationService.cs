/*
 * The constructor stores the shared services and reads the policies and preference from the
 * application once. Every client, server and session event handler here only writes the event name
 * and its argument to the log at Debug level. A mode overrides the handlers it reacts to and
 * supplies its own Logger, Startup and Shutdown. OnClientQuit ends the application with whatever
 * exitCode holds, so a mode records the code in that field before the quit event arrives.
 */
using System.Windows;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// The base of the application modes (normal, kiosk, non-interactive, app management): holds the
/// services every mode uses, logs each event it is handed, and quits the application with the
/// exit code that a mode has recorded.
/// </summary>
internal abstract class BaseApplicationService : BindableBase, IApplicationService
{
    /// <summary>
    /// Protected so the derived modes use the same instances that were passed in here.
    /// </summary>
    protected readonly IApplication app;
    protected readonly IClientService clientService;
    protected readonly IServerService serverService;
    protected readonly IStringLocalizer localizer;
    /// <summary>
    /// Not readonly, unlike the other services, so a derived mode can assign a different
    /// notification service.
    /// </summary>
    protected INotificationService notificationService;
    protected readonly IGroupPolicies groupPolicies;
    protected readonly IPreference preference;
    /// <summary>
    /// Null until a mode records a code. OnClientQuit passes it on unchanged, null included.
    /// </summary>
    protected ExitCode? exitCode;

    protected BaseApplicationService(
        IApplication app,
        IClientService clientService,
        IServerService serverService,
        IStringLocalizer localizer,
        INotificationService notificationService)
    {
        this.app = app;
        this.clientService = clientService;
        this.serverService = serverService;
        this.localizer = localizer;
        this.notificationService = notificationService;
        // Read once here, so the application's Policies and Preference must be set before this
        // service is built. A later replacement on the application is not seen through these
        // fields.
        groupPolicies = app.Policies;
        preference = app.Preference;
    }

    /// <summary>
    /// Abstract, so each mode writes its log entries under its own logger.
    /// </summary>
    protected abstract ILogger Logger { get; }

    /// <summary>
    /// Virtual so a mode can supply a different window than the application's main one.
    /// </summary>
    protected virtual Window MainWindow => app.MainWindow;

    /// <summary>
    /// Only the normal mode offers the main window; the other modes run without it or in a window
    /// of their own.
    /// </summary>
    public virtual bool CanShowMainWindow => false;

    /// <summary>
    /// No default: every mode defines its own start and stop.
    /// </summary>
    public abstract void Startup();

    public abstract void Shutdown();

    public virtual void OnExit()
    {
        Logger.For().Debug("The application is exiting.");
    }

    public virtual void OnClientQuit()
    {
        // Logs first, then passes the recorded code to the application's Shutdown.
        Logger.For().Info("The client quits with exit code {ExitCode}.", exitCode);
        app.Shutdown(exitCode);
    }

    /// <summary>
    /// Maps an error kind to its localized title. Any kind not listed here, and any value added to
    /// the enum later, gets GeneralError_Title.
    /// </summary>
    protected string GetErrorTitle(ErrorTypes kind) => kind switch
    {
        ErrorTypes.NotEntitled => Resources.NotEntitledError_Title,
        ErrorTypes.Configuration => Resources.BrokerConfigurationError_Title,
        ErrorTypes.NotAuthenticated => Resources.NotAuthenticatedError_Title,
        ErrorTypes.KillSession => Resources.KillSessionError_Title,
        ErrorTypes.Tunnel => Resources.TunnelError_Title,
        _ => Resources.GeneralError_Title,
    };

    /// <summary>
    /// Uses nameof, so renaming the handler keeps the logged event name correct.
    /// </summary>
    public virtual void OnClientShow()
    {
        Logger.For().Debug("{Event}", nameof(OnClientShow));
    }

    public virtual void OnClientHide()
    {
        Logger.For().Debug("{Event}", nameof(OnClientHide));
    }

    public virtual void OnClientAbout()
    {
        Logger.For().Debug("{Event}", nameof(OnClientAbout));
    }

    public virtual void OnClientSettings()
    {
        Logger.For().Debug("{Event}", nameof(OnClientSettings));
    }

    /// <summary>
    /// The argument object is logged as the structured Args property, so its text in the log
    /// depends on how that object renders itself.
    /// </summary>
    public virtual void OnServerIdleTimeoutWarn(IdleTimeoutWarningEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerIdleTimeoutWarn), args);
    }

    public virtual void OnServerIdleTimeout(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerIdleTimeout), server);
    }

    public virtual void OnServerTimeoutWarn(BrokerSessionTimeoutWarningEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerTimeoutWarn), args);
    }

    public virtual void OnServerTimeout(BrokerTimeoutEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerTimeout), args);
    }

    public virtual void OnCodeMonitorError(CodeMonitorErrorEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnCodeMonitorError), args);
    }

    public virtual void OnServerShortcutsConfirm(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerShortcutsConfirm), server);
    }

    public virtual void OnServerEntitlementNotFound()
    {
        Logger.For().Debug("{Event}", nameof(OnServerEntitlementNotFound));
    }

    public virtual void OnSmartCardRemoved(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnSmartCardRemoved), server);
    }

    public virtual void OnServerDisconnectRequest(ServerDisconnectRequestEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerDisconnectRequest), args);
    }

    public virtual void OnServerLoggingOffDesktop(LogoffDesktopRequestEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerLoggingOffDesktop), args);
    }

    public virtual void OnServerResetingDesktop(ResetDesktopRequestEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerResetingDesktop), args);
    }

    public virtual void OnServerRestartingDesktop(RestartDesktopRequestEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerRestartingDesktop), args);
    }

    public virtual void OnServerError(ServerGeneralErrorEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerError), args);
    }

    public virtual void OnUnsupportedVersionError(BrokerUnsupportedVersionErrorEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnUnsupportedVersionError), args);
    }

    public virtual void OnServerWarning(ServerGeneralWarningEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerWarning), args);
    }

    public virtual void OnServerSwitchProtocol(SwitchProtocolEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerSwitchProtocol), args);
    }

    public virtual void OnServerRestrictClientVersionWarn(ClientVersionWarningEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerRestrictClientVersionWarn), args);
    }

    public virtual void OnServerConnecting(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerConnecting), server);
    }

    public virtual void OnServerConnected(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerConnected), server);
    }

    public virtual void OnServerConnectionFailed(ConnectionFailedEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerConnectionFailed), args);
    }

    public virtual void OnServerAuthenticate(IAuthenticationScreen screen)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerAuthenticate), screen);
    }

    public virtual void OnServerAuthenticationFailed(ServerAuthenticationFailedEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerAuthenticationFailed), args);
    }

    public virtual void OnServerLoaded(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerLoaded), server);
    }

    public virtual void OnServerLoggedIn(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerLoggedIn), server);
    }

    public virtual void OnServerLoggingOut(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerLoggingOut), server);
    }

    public virtual void OnServerAuthenticating(ServerAuthenticatingEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerAuthenticating), args);
    }

    public virtual void OnServerLoggedOut(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerLoggedOut), server);
    }

    public virtual void OnSessionLaunching(SessionLaunchingEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnSessionLaunching), args);
    }

    public virtual void OnSessionLaunchFailed(LaunchFailedEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnSessionLaunchFailed), args);
    }

    public virtual void OnSessionConnected(ISession session)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnSessionConnected), session);
    }

    public virtual void OnSessionDisconnected(SessionDisconnectedEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnSessionDisconnected), args);
    }

    public virtual void OnServerNotInComplianceError(NotInComplianceErrorEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerNotInComplianceError), args);
    }

    /// <summary>
    /// By default a certificate error is only logged. A mode that does not override this shows the
    /// user nothing.
    /// </summary>
    public virtual void OnServerCertificateError(ServerCertificateErrorEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerCertificateError), args);
    }

    public virtual void OnServerReAuthCanceled(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerReAuthCanceled), server);
    }

    public virtual void OnSessionLaunchCancelled(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnSessionLaunchCancelled), server);
    }

    public virtual void OnNewServerAdding()
    {
        Logger.For().Debug("{Event}", nameof(OnNewServerAdding));
    }

    public virtual void OnNewServerCancelled()
    {
        Logger.For().Debug("{Event}", nameof(OnNewServerCancelled));
    }

    /// <summary>
    /// The navigation parameters are logged as the argument, like the event args of the other
    /// handlers.
    /// </summary>
    public virtual void OnServerSettings(NavigationParameters parameters)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerSettings), parameters);
    }

    public virtual void OnServerHome(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerHome), server);
    }

    public virtual void OnServerRefreshed(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerRefreshed), server);
    }

    public virtual void OnServerUnlocking(IServer server)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnServerUnlocking), server);
    }

    /// <summary>
    /// The last default handler; like the others, it has no effect beyond the Debug log entry.
    /// </summary>
    public virtual void OnNetworkValidationFailed(NetworkValidationFailedEventArgs args)
    {
        Logger.For().Debug("{Event}: {Args}", nameof(OnNetworkValidationFailed), args);
    }
}
