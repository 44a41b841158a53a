/*
 * Drives the client's main WPF window and its in-window navigation in response to application,
 * client, server, session, smart-card and network callbacks inherited from a base application
 * service. Most callback overrides call the base implementation first, then either navigate the
 * "MainRegion" Prism region to a view with navigation parameters, or show a modal content dialog
 * over the main window and act on the user's answer. Startup shows the main window, hands its
 * handle to the client service, starts the server service, optionally auto-connects and then
 * starts helper services; ShutdownServices stops those helpers and nulls them. Lazily created
 * commands for the notification icon's menu choose between the main window and a standalone dialog
 * depending on CanShowMainWindow. State shared across calls is the launch-minimized flag and the
 * references to the standalone about and settings dialogs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.Views;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// Service to manage client and UI resources for whole application life cycle.
/// </summary>
internal class MainAppService : BaseApplicationService
{
    /// <summary>
    /// Region that every navigation in this class targets and that CanShowSettings and the commands
    /// query for the active view.
    /// </summary>
    private const string MainRegionName = "MainRegion";

    private readonly IEventAggregator eventAggregator;
    private readonly IRegionService regionService;
    private readonly IContentDialogService contentDialogService;
    private readonly IFileInstallationService fileInstallationService;
    private readonly ILogger logger;
    private readonly IParametricLauncher parametricLauncher;
    private readonly IJumpListService jumpListService;
    private readonly IServerSettingsViewService serverSettingsViewService;
    private readonly IAboutViewService aboutViewService;
    private readonly ITimerService timerService;

    /// <summary>
    /// Not readonly because ShutdownServices sets these three to null after stopping them, so later
    /// null-conditional calls skip them.
    /// </summary>
    private IAutoUpdateService autoUpdateService;
    private IHotKeyService hotKeyService;
    private IProcessIdentity processIdentity;

    /// <summary>
    /// Backing fields for the lazily built commands; the ??= in each getter returns the same
    /// instance on every read.
    /// </summary>
    private DelegateCommand aboutCommand;
    private DelegateCommand exitCommand;
    private DelegateCommand settingsCommand;
    private DelegateCommand showClientCommand;

    /// <summary>
    /// Standalone dialogs opened when the main window can't be shown; kept so a second click
    /// activates the open window instead of opening another, and so they can be closed when the
    /// page form is used or the client quits or logs out.
    /// </summary>
    private IDialogWindowEx aboutDialog;
    private IDialogWindowEx settingsDialog;

    /// <summary>
    /// When true, OnClientShow leaves a minimized main window minimized. Set from the app in
    /// Startup and cleared when the window state changes or the user picks "Show".
    /// </summary>
    private bool isLaunchMinimized;

    protected override ILogger Logger => logger;

    /// <summary>
    /// Both conditions must hold: no desktop-name policy, and the current server is not in WS1
    /// mode. A null server or null IsWs1Mode counts as not WS1 because of the != true test. For
    /// example, DesktopName "" and Current null give true.
    /// </summary>
    public override bool CanShowMainWindow =>
        string.IsNullOrEmpty(groupPolicies.DesktopName)
        && serverService?.Current?.IsWs1Mode != true;

    /// <summary>
    /// A null HideSettingsInNotificationMenu counts as not hidden; settings are also offered only
    /// while the server home view is active in the main region.
    /// </summary>
    public bool CanShowSettings =>
        groupPolicies.HideSettingsInNotificationMenu != true
        && regionService.IsActiveView(
            MainRegionName,
            nameof(ServerHomeView));

    public ImageSource NotifyIcon => app.Icon;

    /// <summary>
    /// Built anew on every read, not cached. Executing it re-raises CanShowSettings so the menu
    /// re-reads a value that depends on the region's active view.
    /// </summary>
    public DelegateCommand ShowContextMenuCommand =>
        new(() => RaisePropertyChanged(nameof(CanShowSettings)));

    public DelegateCommand AboutCommand =>
        aboutCommand ??= new(() =>
    {
        // With the main window usable, About opens as a page in the main region; otherwise it
        // opens as a standalone dialog.
        if (CanShowMainWindow)
        {
            // Close a standalone about dialog left from when the main window couldn't be shown, so
            // the page and the dialog aren't open together.
            if (aboutDialog?.IsWindow == true)
            {
                aboutDialog.Close();
            }

            // Marks the client as foreground before showing the window.
            serverService.IsBackground = false;
            OnClientShow();

            // Navigation is skipped when the about page is already active.
            if (!regionService.IsActiveView(
                MainRegionName,
                nameof(AboutView)))
            {
                aboutViewService.NavigateToPage();
            }
        }
        else if (aboutDialog?.IsWindow == true)
        {
            aboutDialog.Activate();
        }
        else
        {
            // Store the returned dialog so the next click reaches the activate branch.
            aboutDialog = aboutViewService.ShowDialog();
        }
    });

    public DelegateCommand ShowClientCommand =>
        showClientCommand ??= new(() =>
    {
        logger
            .For()
            .Info("The user clicked 'Show EvteTo Elbelix Client'.");

        if (CanShowMainWindow)
        {
            serverService.IsBackground = false;
            // An explicit request overrides the launch-minimized state, so OnClientShow restores a
            // minimized window.
            isLaunchMinimized = false;
            OnClientShow();
        }
        else
        {
            logger
                .For()
                .Info("The main window can not be shown.");
        }
    });

    public DelegateCommand ExitCommand =>
        exitCommand ??= new(async () =>
    {
        logger
            .For()
            .Info("The user clicked 'Exit', will exit the client.");

        // Ask users only when an application session is involved.
        if (await RequestClientExitAsync().ConfigureAwait(true))
        {
            // Called without arguments here; the Shutdown override below calls it with false. The
            // returned value is discarded.
            _ = serverService.Shutdown();
        }
    });

    public DelegateCommand SettingsCommand =>
        settingsCommand ??= new(() =>
    {
        logger
            .For()
            .Info("The user clicked 'Settings'.");

        // Re-checked because the menu item may still be on screen after the active view or policy
        // changed.
        if (!CanShowSettings)
        {
            logger
                .For()
                .Debug("We can't show settings.");
            return;
        }

        if (CanShowMainWindow)
        {
            if (settingsDialog?.IsWindow == true)
            {
                settingsDialog.Close();
            }

            serverService.IsBackground = false;
            OnClientShow();

            // Settings for the current server open as a page in the main region.
            serverSettingsViewService.NavigateToPage(serverService.Current);
        }
        else if (settingsDialog?.IsWindow == true)
        {
            settingsDialog.Activate();
        }
        else
        {
            // Keep the dialog so a later click activates it and OnServerLoggingOut can close it.
            settingsDialog = serverSettingsViewService
                .ShowDialog(serverService.Current);
        }
    });

    /// <summary>
    /// The shared dependencies (app, client, server, localizer, notifications) go to the base
    /// class; the rest are stored here.
    /// </summary>
    public MainAppService(
        IApplication app,
        IAboutViewService aboutViewService,
        IRegionService regionService,
        IEventAggregator eventAggregator,
        IFileInstallationService fileInstallationService,
        IStringLocalizer localizer,
        IClientService clientService,
        IServerService serverService,
        IContentDialogService contentDialogService,
        INotificationService notificationService,
        IServerSettingsViewService serverSettingsViewService,
        IProcessIdentity processIdentity,
        IParametricLauncher parametricLauncher,
        IAutoUpdateService autoUpdateService,
        IJumpListService jumpListService,
        IHotKeyService hotKeyService,
        ITimerService timerService)
        : base(app, clientService, serverService, localizer, notificationService)
    {
        // The logger is taken from the app rather than injected, and is typed to this class.
        this.logger = app.GetLogger<MainAppService>();
        this.eventAggregator = eventAggregator;
        this.fileInstallationService = fileInstallationService;
        this.aboutViewService = aboutViewService;
        this.regionService = regionService;
        this.contentDialogService = contentDialogService;
        this.processIdentity = processIdentity;
        this.autoUpdateService = autoUpdateService;
        this.parametricLauncher = parametricLauncher;
        this.jumpListService = jumpListService;
        this.serverSettingsViewService = serverSettingsViewService;
        this.hotKeyService = hotKeyService;
        this.timerService = timerService;
    }

    /// <summary>
    /// Show a content dialog.
    /// </summary>
    /// <returns>The result of the user operation.</returns>
    protected async Task<ContentDialogResult> ShowContentDialogAsync(
        ContentDialog dialog,
        bool showInTaskbar = true)
    {
        // The main window is passed for both window arguments. ConfigureAwait(true) resumes on the
        // UI thread, so callers can touch views and window state after awaiting.
        return await contentDialogService
            .ShowAsync(
                dialog,
                MainWindow,
                MainWindow,
                showInTaskbar: showInTaskbar)
            .ConfigureAwait(true);
    }

    /// <summary>
    /// The policy ServerURL takes precedence. If BuildHttpsUri returns null for it, the user's
    /// AutoConnectServer preference is used, and if that is also null no connection is requested.
    /// </summary>
    private void RequestAutoConnectToServer()
    {
        Uri connectUrl = null;
        // The assignment inside the condition stores the URI that the connect step below uses.
        if ((connectUrl = groupPolicies
            .ServerURL
            .BuildHttpsUri()) is not null)
        {
            logger
                .For()
                .Debug(
                    "Forced to connect to server '{ServerURL}' by policy setting.",
                    groupPolicies.ServerURL);
        }
        else if ((connectUrl = preference.AutoConnectServer) is not null)
        {
            logger
                .For()
                .Debug(
                    "Connect to user configured auto connect server '{AutoConnectServer}'.",
                    preference.AutoConnectServer);
        }

        if (connectUrl is not null)
        {
            // Resolve maps the URL to a server object, which is wrapped in a connect request with
            // the server service.
            var server = serverService.Resolve(connectUrl);
            serverService.RequestConnect(
                new ServerConnectRequest(server, serverService));
        }
    }

    /// <summary>
    /// Ask if user really want to close client while there is any application
    /// session still alive.
    /// </summary>
    /// <returns>True if it is OK to quit client.</returns>
    private async Task<bool> RequestClientExitAsync()
    {
        // No prompt when there is no current server or it has no meaningful sessions; a null
        // Current makes the comparison false and returns true.
        if (serverService.Current?.MeaningfulSessions.Any() != true)
        {
            return true;
        }

        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.ExitApplicationConfirm_Title,
            Resources.ExitApplicationConfirm_Text);
        dialog.PrimaryButtonText = Resources.YES_Text;
        dialog.CloseButtonText = Resources.NO_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        // Only the primary (Yes) button permits exit; No or any other close returns false.
        return await ShowContentDialogAsync(
            dialog)
            .ConfigureAwait(true) == ContentDialogResult.Primary;
    }

    private void StartServices()
    {
        logger
            .For()
            .Info("Starting services...");

        // Starts listening and forwards each argument set it receives to the parametric launcher;
        // the returned task is not awaited.
        processIdentity?.StartAsync(args =>
        {
            parametricLauncher.Invoke(args);
        });
        // Registered against the main window handle, the same handle ShutdownServices later
        // unregisters with.
        hotKeyService?.RegisterGrabDesktopHotKey(MainWindow.Handle());

        jumpListService?.SetUpAsync();

        // The update source comes from group policy.
        autoUpdateService?.Startup(groupPolicies.AutoUpdateURL);
        // Passes this service, which exposes NotifyIcon and the menu commands, to the notification
        // icon.
        notificationService?.ShowIcon(this);
    }

    /// <summary>
    /// Each helper is stopped and then nulled. Because every call uses ?., a repeated call only
    /// writes the log line; this includes the inherited notificationService.
    /// </summary>
    private void ShutdownServices()
    {
        logger
            .For()
            .Info("Shuting down all services...");

        processIdentity?.Stop();
        processIdentity = null;

        autoUpdateService?.Shutdown();
        autoUpdateService = null;

        notificationService?.HideIcon();
        notificationService = null;

        // With ?. the handle argument is evaluated only while hotKeyService is still set.
        hotKeyService?.UnregisterGrabDesktopHotKey(MainWindow.Handle());
        hotKeyService = null;
    }

    #region Overridden methods of IApplicationService

    public override void Startup()
    {
        // Snapshot the launch flag before the window is shown.
        isLaunchMinimized = app.IsLaunchMinimized;
        if (isLaunchMinimized)
        {
            MainWindow.WindowState = WindowState.Minimized;
            // Any state change, such as the user restoring the window, clears the flag. The
            // handler stays attached for the window's lifetime.
            MainWindow.StateChanged += (s, e) =>
            {
                // Update property when user restore window by himself.
                isLaunchMinimized = false;
            };
        }

        if (!MainWindow.IsVisible)
        {
            try
            {
                logger
                    .For()
                    .Debug("Showing main window ...");
                MainWindow?.Show();
            }
            catch (InvalidOperationException ex)
            {
                logger
                    .For()
                    .Exception(ex, "The main window has been closed.");
                OnClientQuit();
                return;
            }
        }

        logger
            .For()
            .Debug("Starting {service} ...", nameof(MainAppService));

        // The handle is zero when MainWindow is null. A zero handle or a failed client
        // initialization ends startup through OnClientQuit.
        IntPtr windowHandle =
            MainWindow?.Handle() ?? IntPtr.Zero;
        clientService.MainWindowHandle = windowHandle;

        if (windowHandle == IntPtr.Zero ||
            !clientService.Initialize())
        {
            OnClientQuit();
            return;
        }

        // The server service starts only after the client service initialized with a valid window
        // handle.
        serverService.Startup();

        // Ready to connect to server.
        if (app.ParametricType == ParametricType.User)
        {
            RequestAutoConnectToServer();
        }

        // Helpers start last, once the window handle exists, which the hot key registration needs.
        StartServices();
    }

    public override void Shutdown()
    {
        // Read before calling Shutdown(false), so the check uses the state as it was when shutdown
        // began.
        var isBackground = serverService.IsBackground;

        // When the server service declines to shut down and the client was in the foreground with
        // application sessions open, a toast tells the user the client keeps running. On a
        // successful shutdown only process identity stops; the other helpers stop in OnExit or
        // OnClientQuit.
        if (!serverService.Shutdown(false))
        {
            if (!isBackground &&
                serverService.Current?
                    .MeaningfulSessions.Any(s => s.IsApplication) == true)
            {
                notificationService.SendToastNotification(
                    Resources.RunInBackground_Title,
                    Resources.RunInBackground_Text);
                return;
            }
        }
        else
        {
            processIdentity?.Stop();
        }
    }

    public override void OnExit()
    {
        // Helpers are stopped before the base exit logic runs.
        ShutdownServices();

        base.OnExit();
    }

    #endregion

    #region Overridden methods of IClientService

    public override void OnClientShow()
    {
        base.OnClientShow();

        // IsWindow checks that the native window still exists; a closed window can't be shown
        // again.
        if (MainWindow?.IsWindow() != true)
        {
            logger
                .For()
                .Debug("The main window has been closed. Can't show it again.");
            return;
        }

        logger
            .For()
            .Debug("The client is requested to show main window.");

        // Ensure main window shown up.
        if (MainWindow?.IsVisible == false)
        {
            MainWindow?.Show();
        }

        // Restore main window if it is minimized except during launching.
        if (!isLaunchMinimized &&
            MainWindow?.WindowState == WindowState.Minimized)
        {
            MainWindow?.RestoreWindow();
        }

        // Need try our best to show main window in front.
        MainWindow?.SetForeground();
    }

    public override void OnClientHide()
    {
        base.OnClientHide();

        if (MainWindow?.IsWindow() != true)
        {
            logger
                .For()
                .Debug("The main window has been closed. Can't hide it again.");
            return;
        }

        logger
            .For()
            .Debug("The client is requested to hide main window.");

        // Ensure main window hidden.
        if (MainWindow?.IsVisible == true)
        {
            // Only hidden, not closed, so OnClientShow can show the same window again.
            MainWindow?.Hide();
        }
    }

    public override void OnClientQuit()
    {
        // Helpers stop first. Only the about dialog is closed here; the settings dialog is closed
        // in OnServerLoggingOut.
        ShutdownServices();

        if (aboutDialog?.IsWindow == true)
        {
            aboutDialog.Close();
        }

        base.OnClientQuit();
    }

    public override void OnClientAbout()
    {
        base.OnClientAbout();

        // The About page is shown in the main region.
        regionService.NavigateTo(nameof(AboutView), MainRegionName);
    }

    public override void OnClientSettings()
    {
        base.OnClientSettings();

        // The client settings page is shown in the main region.
        regionService.NavigateTo(
            nameof(ClientSettingsView),
            MainRegionName);
    }

    #endregion

    #region Overridden methods of IServerService

    public override void OnNewServerAdding()
    {
        base.OnNewServerAdding();

        // Adding a server switches to the new-server page, and cancelling returns to the server
        // list.
        regionService.NavigateTo(nameof(NewServerView), MainRegionName);
    }

    public override void OnNewServerCancelled()
    {
        base.OnNewServerCancelled();

        regionService.NavigateTo(nameof(ServersView), MainRegionName);
    }

    public override void OnServerAuthenticate(
        IAuthenticationScreen screen)
    {
        base.OnServerAuthenticate(screen);

        // The authentication screen's own Name is the target view name, and the screen is passed
        // under the key "screen" (nameof). The window is then shown so the user can sign in.
        regionService.NavigateTo(
            screen.Name,
            MainRegionName,
            new()
            {
                { nameof(screen), screen}
            });

        OnClientShow();
    }

    public override void OnServerAuthenticating(
        ServerAuthenticatingEventArgs args)
    {
        base.OnServerAuthenticating(args);

        // These parameter keys are literal strings, while other handlers use nameof; a rename must
        // keep both sides identical to the keys the target view reads.
        regionService.NavigateTo(
            nameof(AuthenticatingView),
            MainRegionName,
            new()
            {
                { "server", args.Server},
                { "endpoint", args.AuthenticationEndpoint},
            });
    }

    public override void OnServerAuthenticationFailed(
        ServerAuthenticationFailedEventArgs args)
    {
        base.OnServerAuthenticationFailed(args);

        regionService.NavigateTo(
            nameof(AuthenticationFailedView),
            MainRegionName,
            new()
            {
                { "server", args.Server},
                { "error", args.Error},
            });
    }

    public override void OnServerCertificateError(
        ServerCertificateErrorEventArgs args)
    {
        base.OnServerCertificateError(args);

        // The whole event args object is passed under the key "args".
        regionService.NavigateTo(
            nameof(CertificateErrorView),
            MainRegionName,
            new() { { nameof(args), args } });
    }

    public override void OnServerConnected(IServer server)
    {
        base.OnServerConnected(server);

        // Connecting can change the current server and its WS1 mode, on which CanShowMainWindow
        // depends.
        RaisePropertyChanged(nameof(CanShowMainWindow));
    }

    public override void OnServerConnecting(IServer server)
    {
        base.OnServerConnecting(server);

        // Closes any open content dialog over the main window before the connecting page replaces
        // the content.
        contentDialogService.Hide(MainWindow);

        regionService.NavigateTo(
            nameof(ConnectingView),
            MainRegionName,
            new() { { nameof(server), server } });

        // The window is brought forward so connection progress is visible.
        OnClientShow();
    }

    public override void OnServerConnectionFailed(
        ConnectionFailedEventArgs args)
    {
        base.OnServerConnectionFailed(args);

        regionService.NavigateTo(
            nameof(ConnectFailedView),
            MainRegionName,
            new() { { nameof(args), args } });
    }

    /// <summary>
    /// async void: the caller can't await this, and an exception thrown after the await is not
    /// returned to it. A logged-in server gets a sign-out or log-off confirmation depending on
    /// SignOut; a server that isn't logged in is disconnected without asking.
    /// </summary>
    public override async void OnServerDisconnectRequest(
        ServerDisconnectRequestEventArgs args)
    {
        base.OnServerDisconnectRequest(args);

        if (args.Server.IsLoggedIn)
        {
            ContentDialogResult result;
            if (args.SignOut)
            {
                var dialog = new SignoutConfirmView
                {
                    DataContext = new SignoutConfirmViewModel(args.Server)
                };
                result = await ShowContentDialogAsync(dialog).ConfigureAwait(true);
            }
            else
            {
                var dialog = new ServerLogOffConfirmView
                {
                    DataContext = new ServerLogOffConfirmViewModel(args.Server)
                };
                result = await ShowContentDialogAsync(dialog).ConfigureAwait(true);
            }
            // Only the secondary button counts as a cancel; Primary or None take no further action
            // in this method.
            if (result == ContentDialogResult.Secondary)
            {
                // User cancels disconnection, thus to cancel pending actions.
                serverService.CancelPendingActions();
            }
        }
        else
        {
            logger
                .For()
                .Debug("Don't show confirm but just disconnect a not logged in server.");
            // Disconnect is called with false, as are the other disconnects in this class.
            args.Server.Disconnect(false);
        }
    }

    public override async void OnServerEntitlementNotFound()
    {
        base.OnServerEntitlementNotFound();

        var view = new ContentDialogContextView
        {
            DataContext = new ContentDialogContextViewModel(
                groupPolicies,
                Resources.LaunchItemNotFound_Text)
        };
        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.ItemNotFound_Title, view);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        var result = await ShowContentDialogAsync(dialog).ConfigureAwait(true);
        // With only an OK button, a result other than None means the user pressed OK; a dialog
        // hidden another way returns None and leaves the server alone.
        if (result != ContentDialogResult.None)
        {
            // Logoff disconnected Elbelix 2111 server in WS1 mode.
            if (serverService.Current?.IsWs1Mode == true)
            {
                // In WS1 mode the current server is cancelled after the message is acknowledged.
                serverService.Cancelled();
            }
        }
    }

    public override void OnServerHome(IServer server)
    {
        base.OnServerHome(server);

        // Switches the main region to the server home page for this server.
        regionService.NavigateTo(
            nameof(ServerHomeView),
            MainRegionName,
            new() { { nameof(server), server } });
    }

    public override async void OnServerError(
        ServerGeneralErrorEventArgs args)
    {
        base.OnServerError(args);

        var view = new ContentDialogContextView
        {
            DataContext = new ContentDialogContextViewModel(
                groupPolicies,
                args.Message)
        };
        // The title depends on the error kind; the message comes from the event.
        var dialog = contentDialogService.CreateReadableContentDialog(
            GetErrorTitle(args.Kind), view);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        await ShowContentDialogAsync(dialog).ConfigureAwait(true);

        // Disconnection waits until the user closes the error dialog; a null server skips it.
        args.Server?.Disconnect(false);
    }

    public override async void OnUnsupportedVersionError(
        BrokerUnsupportedVersionErrorEventArgs args)
    {
        base.OnUnsupportedVersionError(args);

        var view = new ContentDialogContextView
        {
            DataContext = new ContentDialogContextViewModel(
                groupPolicies,
                args.Message)
        };
        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.BrokerAlert_Title, view);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        await ShowContentDialogAsync(dialog).ConfigureAwait(true);

        // The server is marked logged out only after the user has closed the alert.
        serverService.LoggedOut(args.Server);
    }

    public override async void OnServerIdleTimeout(IServer server)
    {
        base.OnServerIdleTimeout(server);

        // Reset before the policy check, so it happens even when no dialog is shown.
        server.GetStuffBackConfirmed = false;

        if (groupPolicies.DisableClientIdleTimeOutMessage == true)
        {
            logger
                .For()
                .Debug("Don't pop up the idle timeout dialog as the GPO DisableClientIdleTimeOutMessage is enabled.");
            return;
        }

        // A plain disconnected notice replaces the reconnect prompt when reauthentication isn't
        // available, or when a SAML login runs in the background with a desktop session. For
        // example, with reauth available, SAML, background and a desktop session, this branch
        // shows the notice.
        if (server?.IsReauthAvailable != true ||
            (server.IsSamlAuthenticated &&
             serverService.IsBackground &&
             serverService.Current?.HasDesktopSession == true))
        {
            logger
                .For()
                .Debug("Pop up session disconnected dialog as current login type doesn't support reauth.");
            await ShowContentDialogAsync(
                new ApplicationSessionsDisconnectedView())
                .ConfigureAwait(true);
            return;
        }

        // Compared with == false, so a null Current doesn't match and falls through to the
        // reconnect prompt.
        if (serverService.IsBackground &&
            serverService.Current?.HasDesktopSession == false)
        {
            logger
                .For()
                .Debug("Don't pop up idle timeout dialog as client will quit immediately");
            return;
        }

        var dialog = new ReconnectConfirmView
        {
            DataContext = new ReconnectConfirmViewModel(server)
        };
        // The result is discarded.
        _ = await ShowContentDialogAsync(dialog).ConfigureAwait(true);
    }

    public override async void OnServerIdleTimeoutWarn(
        IdleTimeoutWarningEventArgs args)
    {
        base.OnServerIdleTimeoutWarn(args);

        // The dialog is hidden one second before the idle timeout. For example, a prompt time of
        // 30 gives 29000 ms, and a prompt time of 1 gives 0 ms, so it hides at once.
        int milliseconds = (args.PromptTimeBeforeIdleTimeout - 1) * 1000;
        var dialog = new IdleTimeoutWarningView();
        // The timer runs on the thread pool and is not awaited, so the dialog below opens without
        // waiting for it.
        _ = Task
            .Run(async () =>
            {
                await Task.Delay(milliseconds)
                .ContinueWith(
                    (_, args) =>
                    {
                        // Hide must be marshalled to the UI thread because the continuation runs
                        // on the thread pool. Hiding completes the awaited ShowContentDialogAsync.
                        app.RunOnUIThread(() => dialog.Hide(), false);
                    },
                    TaskContinuationOptions.NotOnCanceled);
            })
            .ConfigureAwait(false);
        await ShowContentDialogAsync(dialog).ConfigureAwait(true);
    }

    public override void OnServerLoaded(IServer server)
    {
        base.OnServerLoaded(server);

        // A reload doesn't pull the user away from an open server settings page.
        if (regionService.IsActiveView(
            MainRegionName,
            nameof(ServerSettingsView)))
        {
            return;
        }

        regionService.NavigateTo(
            nameof(ServerHomeView),
            MainRegionName,
            new() { { nameof(server), server } });
    }

    public override void OnServerLoggedIn(IServer server)
    {
        base.OnServerLoggedIn(server);

        // File installation runs only while logged in; OnServerLoggingOut stops it.
        fileInstallationService.Start(server);
    }

    public override void OnServerLoggedOut(IServer server)
    {
        base.OnServerLoggedOut(server);

        RaisePropertyChanged(nameof(CanShowMainWindow));
        regionService.NavigateTo(nameof(ServersView), MainRegionName);
    }

    public override async void OnServerLoggingOffDesktop(
        LogoffDesktopRequestEventArgs args)
    {
        base.OnServerLoggingOffDesktop(args);

        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.LogoffDesktopConfirm_Title,
            Resources.LogoffDesktopConfirm_Text);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.CloseButtonText = Resources.Cancel_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        // showInTaskbar is false for this and the reset and restart confirmations. Only the
        // primary (OK) button logs the desktop off.
        var result = await ShowContentDialogAsync(
            dialog,
            false).ConfigureAwait(true);
        if (result == ContentDialogResult.Primary)
        {
            args.Server.LogoffDesktop(args.EntitlementId);
        }
    }

    public override void OnServerLoggingOut(IServer server)
    {
        base.OnServerLoggingOut(server);

        // Order on logout: stop file installation, hide open content dialogs, close a standalone
        // settings dialog, then show the logging-out page.
        fileInstallationService.Stop();
        contentDialogService.Hide(MainWindow);

        if (settingsDialog?.IsWindow == true)
        {
            settingsDialog.Close();
        }

        regionService.NavigateTo(
            nameof(LoggingOutView),
            MainRegionName);
    }

    public override void OnServerNotInComplianceError(
        NotInComplianceErrorEventArgs args)
    {
        base.OnServerNotInComplianceError(args);

        // The error text goes under "message" and the server under "server".
        regionService.NavigateTo(
            nameof(NotInComplianceErrorView),
            MainRegionName,
            new()
            {
                { "message", args.ErrorMessage},
                { "server", args.Server},
            });
    }

    public override void OnServerReAuthCanceled(IServer server)
    {
        base.OnServerReAuthCanceled(server);

        // A cancelled reauthentication returns to the server home page.
        regionService.NavigateTo(
            nameof(ServerHomeView),
            MainRegionName,
            new() { { nameof(server), server } });
    }

    public override void OnServerRefreshed(IServer server)
    {
        base.OnServerRefreshed(server);

        // As with OnServerLoaded, an open server settings page is left in place.
        if (regionService.IsActiveView(
            MainRegionName,
            nameof(ServerSettingsView)))
        {
            return;
        }

        regionService.NavigateTo(
            nameof(RefreshingView),
            MainRegionName);
    }

    public override async void OnServerResetingDesktop(
        ResetDesktopRequestEventArgs args)
    {
        base.OnServerResetingDesktop(args);

        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.ResetDesktopConfirm_Text,
            Resources.ResetDesktopDescription_Text);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.CloseButtonText = Resources.Cancel_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        // The desktop is reset only when the user presses OK.
        var result = await ShowContentDialogAsync(
            dialog,
            false).ConfigureAwait(true);
        if (result == ContentDialogResult.Primary)
        {
            args.Server.ResetDesktop(args.EntitlementId);
        }
    }

    public override async void OnServerRestartingDesktop(
        RestartDesktopRequestEventArgs args)
    {
        base.OnServerRestartingDesktop(args);

        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.RestartDesktopConfirm_Text,
            Resources.RestartDesktopDescription_Text);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.CloseButtonText = Resources.Cancel_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        var result = await ShowContentDialogAsync(
            dialog,
            false).ConfigureAwait(true);
        if (result == ContentDialogResult.Primary)
        {
            // The restart runs only on OK; its return value is discarded.
            _ = args.Server.RestartDesktop(args.EntitlementId);
        }
    }

    public override void OnServerRestrictClientVersionWarn(
        ClientVersionWarningEventArgs args)
    {
        base.OnServerRestrictClientVersionWarn(args);

        // An empty or null warning sends no notification; notificationService may already be null
        // after ShutdownServices.
        if (!string.IsNullOrEmpty(args.Warning))
        {
            notificationService?.SendNotification(
                args.Title,
                args.Warning);
        }
    }

    public override void OnServerSettings(NavigationParameters parameters)
    {
        base.OnServerSettings(parameters);

        // The caller's navigation parameters are passed through to the settings page unchanged.
        regionService.NavigateTo(
            nameof(ServerSettingsView),
            MainRegionName,
            parameters);
    }

    public override void OnServerShortcutsConfirm(IServer server)
    {
        base.OnServerShortcutsConfirm(server);

        // No prompt while running in the background, and the server receives no answer.
        if (serverService.IsBackground)
        {
            logger
                .For()
                .Debug("Ignore installing shortcuts due to the client is in background.");
            return;
        }

        // The dialog is shown through RunOnUIThread with true.
        app.RunOnUIThread(async () =>
        {
            var dialog = new ShortcutInstallConfirmView();
            var result = await ShowContentDialogAsync(dialog).ConfigureAwait(true);
            // None means the dialog closed without a button answer, so the server receives no
            // decision. Otherwise Primary gives true and any other button gives false.
            if (result != ContentDialogResult.None)
            {
                server.UserConfirmedShortcutsInstall(result == ContentDialogResult.Primary);
            }
        }, true);
    }

    public override async void OnServerSwitchProtocol(
        SwitchProtocolEventArgs args)
    {
        base.OnServerSwitchProtocol(args);

        var dialog = new SwitchProtocolView
        {
            DataContext = new SwitchProtocolViewModel(
                args.EntitlementId,
                args.ExistingProtocol,
                args.Server)
        };

        // The dialog's view model gets the entitlement, the existing protocol and the server; this
        // method reads no result.
        await ShowContentDialogAsync(dialog).ConfigureAwait(true);
    }

    public override async void OnServerTimeout(
        BrokerTimeoutEventArgs args)
    {
        base.OnServerTimeout(args);

        var server = args.Server;

        // A null policy value counts as not disabled, so the dialog shows unless the policy is
        // explicitly true.
        if (!(groupPolicies.DisableServerSessionTimeOutMessage == true))
        {
            var dialog = new BrokerSessionTimeoutView
            {
                DataContext = new BrokerSessionTimeoutViewModel(
                localizer,
                server.HasMeaningfulForeverSession,
                args.Message)
            };

            await ShowContentDialogAsync(dialog).ConfigureAwait(true);
        }
        else
        {
            logger.LogDebug("No server session time out message to pop up because the GPO DisableServerSessionTimeOutMessage is enabled.");
        }

        // Without a meaningful forever session the client shows the logged-out page and marks the
        // server logged out. With one, it stays logged in and only hides the tray icon.
        if (!server.HasMeaningfulForeverSession)
        {
            regionService.NavigateTo(
                nameof(LoggedOutView),
                MainRegionName);

            serverService.LoggedOut(server);
        }
        else
        {
            logger
                .For()
                .Debug("Don't log off from server as client has meaningful forever session running.");
            notificationService.HideIcon();
        }
    }

    public override async void OnCodeMonitorError(
        CodeMonitorErrorEventArgs args)
    {
        base.OnCodeMonitorError(args);

        // Navigates to the server list before the error dialog opens, so the dialog appears over
        // that page.
        regionService.NavigateTo(
            nameof(ServersView),
            MainRegionName);

        var dialog = new CodeMonitorErrorView
        {
            DataContext = new CodeMonitorErrorViewModel(localizer, args.Message)
        };

        await ShowContentDialogAsync(dialog).ConfigureAwait(true);
    }

    public override async void OnServerTimeoutWarn(
        BrokerSessionTimeoutWarningEventArgs args)
    {
        // Unlike the other overrides, base is called only when the policy allows the message.
        if (!(groupPolicies.DisableServerSessionTimeOutMessage == true))
        {
            base.OnServerTimeoutWarn(args);

            // A warning time of zero or less shows no dialog.
            if (args.WarningTime > 0)
            {
                // The view model receives the timer service, the localizer, the warning time and
                // the message.
                var dialog = new BrokerSessionTimeoutWarningView
                {
                    DataContext = new BrokerSessionTimeoutWarningViewModel(
                    localizer,
                    timerService,
                    args.WarningTime,
                    args.WarningMessage)
                };

                await ShowContentDialogAsync(dialog).ConfigureAwait(true);
            }
        }
        else
        {
            logger.LogDebug("No server session time out warning to pop up because the GPO DisableServerSessionTimeOutMessage is enabled.");
        }
    }

    public override void OnServerUnlocking(IServer server)
    {
        base.OnServerUnlocking(server);

        // Open dialogs are closed before unlocking; the authenticating page gets only "server",
        // not the "endpoint" key that OnServerAuthenticating passes.
        contentDialogService.Hide(MainWindow);

        regionService.NavigateTo(
            nameof(AuthenticatingView),
            MainRegionName,
            new() { { nameof(server), server } });
    }

    public override async void OnServerWarning(
        ServerGeneralWarningEventArgs args)
    {
        base.OnServerWarning(args);

        var view = new ContentDialogContextView
        {
            DataContext = new ContentDialogContextViewModel(
                groupPolicies,
                args.Message)
        };
        // Shown with a fixed warning title; nothing runs after it closes.
        var dialog = contentDialogService.CreateReadableContentDialog(
            Resources.BrokerWarning_Title, view);
        dialog.PrimaryButtonText = Resources.OK_Text;
        dialog.DefaultButton = ContentDialogButton.Primary;

        await ShowContentDialogAsync(dialog).ConfigureAwait(true);
    }

    #endregion

    #region Overridden methods of ISessionService

    public override void OnSessionConnected(ISession session)
    {
        base.OnSessionConnected(session);

        // Sessions in prelaunch mode don't notify the server service of the connection.
        if (!session.InPrelaunchMode)
        {
            serverService.SessionConnected(session.Server);
        }
    }

    public override void OnSessionLaunchCancelled(IServer server)
    {
        base.OnSessionLaunchCancelled(server);

        // A cancelled launch returns to the server home page.
        regionService.NavigateTo(
            nameof(ServerHomeView),
            MainRegionName,
            new() { { nameof(server), server } });
    }

    public override void OnSessionLaunchFailed(
        LaunchFailedEventArgs args)
    {
        base.OnSessionLaunchFailed(args);

        // The error text goes under "message" and the server under "server".
        regionService.NavigateTo(
            nameof(LaunchFailedView),
            MainRegionName,
            new()
            {
                { "message", args.ErrorMessage},
                { "server", args.Server},
            });
    }

    public override void OnSessionLaunching(
        SessionLaunchingEventArgs args)
    {
        base.OnSessionLaunching(args);

        // Any open dialog is closed, then the launching page gets the server and, under
        // "launchItem", the entitlement.
        contentDialogService.Hide(MainWindow);

        regionService.NavigateTo(
            nameof(LaunchingView),
            MainRegionName,
            new()
            {
                { "server", args.Server},
                { "launchItem", args.Entitlement},
            });
    }

    #endregion

    #region Overridden methods of ICardService

    public override async void OnSmartCardRemoved(IServer server)
    {
        base.OnSmartCardRemoved(server);

        // The server is disconnected before the notice is shown, so the disconnect doesn't wait
        // for the user to close it.
        server.Disconnect(false);

        var dialog = new SmartCardRemovalView();
        await ShowContentDialogAsync(dialog).ConfigureAwait(true);
    }

    #endregion

    #region Overridden methods of INetworkEnvironmentValidationService

    public override void OnNetworkValidationFailed(
        NetworkValidationFailedEventArgs args)
    {
        base.OnNetworkValidationFailed(args);

        // The message and server are passed under literal keys to the network-validation failure
        // page.
        regionService.NavigateTo(
            nameof(NetworkValidationFailedView),
            MainRegionName,
            new()
            {
                { "message", args.Message},
                { "server", args.Server},
            });
    }

    #endregion
}
