/*
 * Runs the client in unattended kiosk mode. Startup locks and shows the main window, initializes
 * the client with that window's handle, and then starts the server service. When a server loads,
 * it requests a launch of the first non-collaboration entitlement, and it hides the window once a
 * session connects. Each failure handler stores an exit code, an error title and an error message
 * in shared fields and then calls Shutdown. OnClientQuit reads those fields: when both texts are
 * set it shows them in a dialog before ending the app with that exit code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Events;
using Prism.Regions;
using ModernWpf.Controls;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.Views;
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Events;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.SdkExtensions;

namespace EvteTo.Elbelix.Client.UI.Services
{
    /// <summary>
    /// A service providing operations that will be run in background silently.
    /// </summary>
    internal class KioskAppService : BaseApplicationService
    {
        // Give user enough time to see the error message before exit.
        private const int CloseErrorDialogDelayMS = 2000;

        private readonly IEventAggregator eventAggregator;
        private readonly IRegionService regionService;
        private readonly IContentDialogService contentDialogService;
        private readonly ILogger logger;
        private readonly ITimerService timerService;

        /// <summary>
        /// Set by the first OnServerLoaded so that later loads request no second launch. No shown
        /// code resets it, so only one automatic launch happens per instance.
        /// </summary>
        private bool alreadyLaunched;

        protected override ILogger Logger { get { return logger; } }

        /// <summary>
        /// Filled by the failure handlers before they call Shutdown. OnClientQuit shows an error
        /// dialog only when both this and errorMessage are non-empty; otherwise it quits at once.
        /// </summary>
        private string errorTitle = string.Empty;
        private string errorMessage = string.Empty;

        public KioskAppService(
            IApplication app,
            IRegionService regionService,
            IContentDialogService contentDialogService,
            INotificationService notificationService,
            IClientService clientService,
            IServerService serverService,
            IEventAggregator eventAggregator,
            IStringLocalizer localizer,
            ITimerService timerService) : base(app, clientService, serverService, localizer, notificationService)
        {
            logger = app.GetLogger<KioskAppService>();

            this.eventAggregator = eventAggregator;
            this.regionService = regionService;
            this.contentDialogService = contentDialogService;
            this.timerService = timerService;
        }

        /// <summary>
        /// Shows a dialog owned by and placed over MainWindow, with no error sound.
        /// ConfigureAwait(true) resumes on the captured context, so callers continue on the UI
        /// thread.
        /// </summary>
        private async Task<ContentDialogResult> ShowContentDialogAsync(ContentDialog dialog, bool showInTaskbar = true)
        {
            return await contentDialogService.ShowAsync(dialog, MainWindow, MainWindow, useErrorSound: false,
                showInTaskbar: showInTaskbar).ConfigureAwait(true);
        }

        public override void Startup()
        {
            // The kiosk user cannot close or resize the window; quitting goes through the
            // service's own shutdown path.
            if (MainWindow is ModernWindow kioskWindow)
            {
                kioskWindow.CanClose = false;
                kioskWindow.CanResize = false;
            }
            MainWindow?.Show();
            logger.For().Debug("Starting {service} ...", nameof(KioskAppService));
            // With no main window the handle is zero. A zero handle, or a failed Initialize, goes
            // straight to OnClientQuit, so serverService.Startup is never reached.
            var windowHandle = MainWindow?.Handle() ?? nint.Zero;
            clientService.MainWindowHandle = windowHandle;
            if (windowHandle == nint.Zero || !clientService.Initialize())
            {
                OnClientQuit();
                return;
            }
            serverService.Startup();
        }

        public override void Shutdown()
        {
            // Passes true, unlike OnSessionLaunchCancelled, which passes false so that another
            // session can be created.
            serverService.Shutdown(true);
        }

        public override void OnClientQuit()
        {
            // Both texts must be set. If an error title exists without a message, or the reverse,
            // the app exits silently with the current exitCode.
            if (!string.IsNullOrEmpty(errorMessage) && !string.IsNullOrEmpty(errorTitle))
            {
                logger.For().Error("Client is about to quit due to\r\n{title}\r\n{error}", errorTitle, errorMessage);
                // Show error dialog with type of ContentDialogResult
                var context = new ContentDialogContextView { DataContext = new ContentDialogContextViewModel(groupPolicies, errorMessage) };
                var errorDialog = contentDialogService.CreateReadableContentDialog(errorTitle, context);
                errorDialog.PrimaryButtonText = Resources.OK_Text;
                errorDialog.DefaultButton = ContentDialogButton.Primary;
                // The dialog is not awaited, so the delay below starts at once. The app closes
                // after 2000 ms whether or not the user has pressed OK.
                _ = ShowContentDialogAsync(errorDialog);
                // The continuation runs off the UI thread, so the shutdown is marshalled back
                // through RunOnUIThread. OnlyOnRanToCompletion skips the shutdown if the delay
                // task faults or is cancelled.
                Task.Delay(CloseErrorDialogDelayMS).ContinueWith((task, args) =>
                {
                    app.RunOnUIThread(() =>
                    {
                        app.Shutdown(exitCode);
                    }, true);
                }, TaskContinuationOptions.OnlyOnRanToCompletion);

                return;
            }
            app.Shutdown(exitCode);
        }

        public override void OnServerAuthenticate(IAuthenticationScreen screen)
        {
            // Tries automatic login with the three listed methods under the group policies. On
            // false, error carries the reason, which is logged and shown in the quit dialog.
            var isSucceed = screen.AutoLogin(groupPolicies, out var error, new List<string>
            {
                "AnonymousAuth", "SmartCardAuth", "SmartCardReAuth"
            }, true);
            if (!isSucceed)
            {
                logger.For().Error("{Error}", error);
                exitCode = ExitCode.AuthFailure;
                errorTitle = Resources.AuthenticationFailed_Text;
                errorMessage = error;
                Shutdown();
            }
        }

        public override void OnServerAuthenticationFailed(ServerAuthenticationFailedEventArgs args)
        {
            base.OnServerAuthenticationFailed(args);
            exitCode = ExitCode.AuthFailure;
            errorTitle = Resources.AuthenticationFailed_Text;
            errorMessage = args.Error;
            Shutdown();
        }

        public override void OnServerCertificateError(ServerCertificateErrorEventArgs args)
        {
            // A self-signed certificate (WarnButProceed) only logs a warning and continues the
            // connection. Every other certificate error code ends the client with
            // CertificateError.
            if (args.PeerCertificateErrorCode == PeerCertificateErrorCode.WarnButProceed)
            {
                logger.For().Warn("Self-signed certificate detected in '{ServerURL}'.", args.Url);
                args.Server?.ProceedToConnection(args.SecondaryConnection);
                return;
            }
            logger.For().Error("Failed to connect to '{ServerURL}' for error '{Error}'", args.Url, args.Error);
            exitCode = ExitCode.CertificateError;
            errorTitle = Resources.CertificateError_Text;
            errorMessage = args.Error;
            Shutdown();
        }

        public override void OnServerConnecting(IServer server)
        {
            base.OnServerConnecting(server);
            // Shows the connecting view in MainRegion and passes it the server under the key
            // "server". The window is shown again in case an earlier session hid it.
            regionService.NavigateTo("KioskConnectingView", "MainRegion", new NavigationParameters { { "server", server } });
            MainWindow?.Show();
        }

        public override void OnServerConnectionFailed(ConnectionFailedEventArgs args)
        {
            base.OnServerConnectionFailed(args);
            exitCode = ExitCode.ServerConnetionFailed;
            errorTitle = Resources.ConnectionFailed_Text;
            errorMessage = args.Error;
            Shutdown();
        }

        public override void OnServerError(ServerGeneralErrorEventArgs args)
        {
            base.OnServerError(args);
            // Unlike the other handlers, the exit code comes from the event rather than from a
            // fixed ExitCode value, and the title is the description of the error kind.
            exitCode = args.ExitCode;
            errorTitle = args.Kind.GetDescription();
            errorMessage = args.Message;
            Shutdown();
        }

        public override void OnServerLoaded(IServer server)
        {
            base.OnServerLoaded(server);
            if (alreadyLaunched)
            {
                logger.LogDebug("Don't request launch when entitlements loaded that may cause multiple time launch.");
                return;
            }
            alreadyLaunched = true;
            // Picks the first entitlement that is not a collaboration entry. If none exists, for
            // example when every entitlement is a collaboration, OnServerEntitlementNotFound sets
            // LaunchItemNotFound and shuts down.
            var entitlement = server.GetEntitlements().FirstOrDefault(e => !e.IsCollaboration);
            if (entitlement != null)
            {
                logger.For().Debug("Launch first entitlement {name} in unattended (kiosk) mode.", entitlement.Name);
                serverService.RequestEntitlementAction(new EntitlementLaunchRequest(serverService)
                {
                    Entitlement = entitlement.Id,
                    ParametricPreference = server.ParametricPreference
                });
            }
            else
            {
                logger.For().Error("No entitlement for unattended (kiosk) mode launch.");
                OnServerEntitlementNotFound();
            }
        }

        public override void OnServerTimeout(BrokerTimeoutEventArgs args)
        {
            base.OnServerTimeout(args);
            // A broker timeout is ignored while the server reports a meaningful forever session,
            // so the running session is kept alive.
            if (args.Server.HasMeaningfulForeverSession)
            {
                logger.For().Info("Don't quit client as there is meaningful forever session running.");
                return;
            }
            exitCode = ExitCode.Timeout;
            errorTitle = Resources.BrokerSessionTimedout_Title;
            errorMessage = Resources.BrokerSessionTimedout_Text;
            Shutdown();
        }

        public override async void OnServerTimeoutWarn(BrokerSessionTimeoutWarningEventArgs args)
        {
            base.OnServerTimeoutWarn(args);
            // The warning countdown dialog appears only for a positive WarningTime; a zero or
            // negative value shows nothing.
            if (args.WarningTime > 0)
            {
                await ShowContentDialogAsync(new BrokerSessionTimeoutWarningView()
                {
                    DataContext = new BrokerSessionTimeoutWarningViewModel(localizer, timerService,
                        args.WarningTime, args.WarningMessage)
                }).ConfigureAwait(true);
            }
        }

        public override async void OnServerSwitchProtocol(SwitchProtocolEventArgs args)
        {
            base.OnServerSwitchProtocol(args);
            var switchProtocol = new SwitchProtocolView()
            {
                DataContext = new SwitchProtocolViewModel(args.EntitlementId, args.ExistingProtocol, args.Server)
            };
            // Calls the dialog service directly with both flags false, unlike
            // ShowContentDialogAsync, which leaves showInTaskbar true by default.
            await contentDialogService.ShowAsync(switchProtocol, MainWindow, MainWindow, false, false).ConfigureAwait(true);
        }

        public override void OnSessionConnected(ISession session)
        {
            // Hide main window so that client won't be shown to user, but is still there.
            app.MainWindow?.Hide();

            // Set "background mode" to avoid creating any visible windows from Elbelix Client core.
            serverService.IsBackground = true;
        }

        public override void OnSessionDisconnected(SessionDisconnectedEventArgs args)
        {
            base.OnSessionDisconnected(args);
            // A disconnect with an empty error counts as normal and leaves the client running; any
            // error text ends it with LaunchFailure.
            if (!string.IsNullOrEmpty(args.Error))
            {
                exitCode = ExitCode.LaunchFailure;
                errorTitle = Resources.GeneralError_Title;
                errorMessage = args.Error;
                Shutdown();
            }
        }

        public override void OnSessionLaunchFailed(LaunchFailedEventArgs args)
        {
            base.OnSessionLaunchFailed(args);
            exitCode = ExitCode.LaunchFailure;
            errorTitle = Resources.LaunchFailed_Text;
            errorMessage = args.ErrorMessage;
            Shutdown();
        }

        public override void OnServerEntitlementNotFound()
        {
            base.OnServerEntitlementNotFound();
            exitCode = ExitCode.LaunchItemNotFound;
            errorTitle = Resources.NotEntitledError_Title;
            errorMessage = Resources.EntitlementNotFound_Text;
            Shutdown();
        }

        public override void OnSessionLaunching(SessionLaunchingEventArgs args)
        {
            base.OnSessionLaunching(args);
            // Shows the launching view with both the server and the entitlement being launched,
            // under the keys "server" and "launchItem".
            regionService.NavigateTo("KioskLaunchingView", "MainRegion",
                new NavigationParameters { { "server", args.Server }, { "launchItem", args.Entitlement } });
        }

        public override void OnSessionLaunchCancelled(IServer server)
        {
            base.OnSessionLaunchCancelled(server);
            // Just shutdown serverService so that another session will be created automatically per
            // the monitor list. No OnServerLoaded will be notified.
            serverService.Shutdown(false);
        }
    }
}
