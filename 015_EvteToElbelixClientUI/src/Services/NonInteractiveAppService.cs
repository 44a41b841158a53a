/*
 * Runs the client without user interaction. Startup marks the server service as background, makes
 * sure the main window has a native handle, initializes the client service, starts the server
 * service and then the helper services. Server and session event overrides each call the base
 * handler first. Most then record an exit code in the shared exitCode field and call
 * serverService.Shutdown, so errors end the client instead of prompting. The class also exposes an
 * icon, a settings flag and three lazily built commands, and passes itself to the notification
 * service's ShowIcon.
 */
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using System;
using System.Linq;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.SdkExtensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;


namespace EvteTo.Elbelix.Client.UI.Services
{
    internal class NonInteractiveAppService : BaseApplicationService
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IContentDialogService contentDialogService;

        private readonly ILogger logger;

        private readonly IParametricLauncher parametricLauncher;
        private readonly IJumpListService jumpListService;
        private readonly IAboutViewService aboutViewService;
        private readonly IServerSettingsViewService serverSettingsViewService;

        private IHotKeyService hotKeyService;
        private IProcessIdentity processIdentity;

        /// <summary>
        /// Set to true in OnServerLoaded and back to false in OnServerLoggedOut.
        /// </summary>
        private bool canShowSettings;

        private DelegateCommand aboutCommand;
        private DelegateCommand exitCommand;
        private DelegateCommand settingsCommand;

        /// <summary>
        /// Kept so that running AboutCommand or SettingsCommand again activates the open window
        /// instead of opening a second one.
        /// </summary>
        private IDialogWindowEx aboutDialog;
        private IDialogWindowEx settingsDialog;


        protected override ILogger Logger => logger;

        public ImageSource NotifyIcon => app.Icon;

        public bool CanShowSettings
        {
            get => canShowSettings;
            private set => SetProperty(ref canShowSettings, value);
        }

        /// <summary>
        /// Asks for confirmation only when the current server has at least one meaningful session.
        /// If Current is null, the comparison with true fails and the client shuts down directly.
        /// </summary>
        public DelegateCommand ExitCommand => exitCommand ??= new DelegateCommand(() =>
        {
            if (serverService.Current?.MeaningfulSessions.Any() == true)
            {
                // The method is async void, so the command returns before the user answers the
                // dialog.
                OnClientExitConfirmAsync();
            }
            else
            {
                serverService.Shutdown();
            }
        });

        public DelegateCommand AboutCommand => aboutCommand ??= new DelegateCommand(() =>
        {
            if (aboutDialog?.IsWindow ?? false)
            {
                aboutDialog.Activate();
                return;
            }
            aboutDialog = this.aboutViewService.ShowDialog();
        });

        public DelegateCommand SettingsCommand => settingsCommand ??= new DelegateCommand(() =>
        {
            if (settingsDialog?.IsWindow ?? false)
            {
                settingsDialog.Activate();
                return;
            }

            // Current is used without a null check. The setting type is Desktop only when the
            // entitlement for the auto-launch item exists and is a desktop. For example, a null
            // lookup gives Application with a null name.
            var server = this.serverService.Current;
            var entitlement = server.LookupEntitlement(GetAutoLaunchItem());
            var settingType = entitlement != null && entitlement.IsDesktop ? SettingType.Desktop : SettingType.Application;
            this.settingsDialog = this.serverSettingsViewService.ShowDialog(server, settingType, entitlement?.Name);
        });

        public NonInteractiveAppService(
            IApplication app,
            IRegionService regionService,
            IEventAggregator eventAggregator,
            Microsoft.Extensions.Localization.IStringLocalizer localizer,
            IClientService clientService,
            IServerService serverService,
            IContentDialogService contentDialogService,
            INotificationService notificationService,
            IAboutViewService aboutViewService,
            IServerSettingsViewService serverSettingsViewService,
            IProcessIdentity processIdentity,
            IParametricLauncher parametricLauncher,
            IJumpListService jumpListService,
            IHotKeyService hotKeyService) : base(app, clientService, serverService, localizer, notificationService)
        {
            this.logger = app.GetLogger<NonInteractiveAppService>();
            this.eventAggregator = eventAggregator;
            this.contentDialogService = contentDialogService;
            this.processIdentity = processIdentity;
            this.parametricLauncher = parametricLauncher;
            this.hotKeyService = hotKeyService;
            this.jumpListService = jumpListService;
            this.aboutViewService = aboutViewService;
            this.serverSettingsViewService = serverSettingsViewService;
        }

        private string GetAutoLaunchItem()
        {
            // The group policy DesktopName wins whenever it is non-empty. Otherwise the server's
            // parametric entitlement is used, and the result is null if both are missing.
            string autoLaunchItem = !string.IsNullOrEmpty(this.groupPolicies.DesktopName) ? this.groupPolicies.DesktopName : this.serverService.Current.ParametricPreference?.Entitlement;
            logger.For().Debug($"Launch item for nonInteractive mode is '{autoLaunchItem}'");
            return autoLaunchItem;
        }

        #region Event handlers

        private async void OnClientExitConfirmAsync()
        {
            var dialog = this.contentDialogService.CreateReadableContentDialog(
                Resources.ExitApplicationConfirm_Title,
                Resources.ExitApplicationConfirm_Text);
            dialog.PrimaryButtonText = Resources.YES_Text;
            dialog.CloseButtonText = Resources.NO_Text;
            dialog.DefaultButton = ContentDialogButton.Primary;

            // ConfigureAwait(true) resumes on the captured context, so the event is published
            // there. Only the primary (Yes) button publishes ShutdownEvent. No or dismissing the
            // dialog leaves the client running.
            var result = await contentDialogService.ShowAsync(dialog, this.MainWindow, this.MainWindow).ConfigureAwait(true);
            if (result == ContentDialogResult.Primary)
            {
                this.eventAggregator.GetEvent<ShutdownEvent>().Publish();
            }
        }

        #endregion

        #region Services

        private void StartServices()
        {
            this.logger.For().Info("Starting services...");

            // Each argument set received by the process identity is forwarded to the parametric
            // launcher with false as the second argument.
            this.processIdentity?.StartAsync(args =>
            {
                this.parametricLauncher.Invoke(args, false);
            });

            // The null-forgiving operator relies on Startup having already rejected a zero window
            // handle before StartServices runs.
            this.hotKeyService?.RegisterGrabDesktopHotKey(this.MainWindow!.Handle());

            this.jumpListService?.SetUpAsync();

            this.notificationService?.ShowIcon(this);
        }

        /// <summary>
        /// Each service is stopped and then its field is cleared. A second call, for example
        /// OnClientQuit followed by OnExit, skips these steps through the null-conditional calls.
        /// </summary>
        private void ShutdownServices()
        {
            this.logger.For().Info("Shuting down all services...");

            this.processIdentity?.Stop();
            this.processIdentity = null;

            this.notificationService?.HideIcon();
            this.notificationService = null;

            // Unregistering uses the main window handle again, matching the handle passed at
            // registration.
            this.hotKeyService?.UnregisterGrabDesktopHotKey(this.MainWindow!.Handle());
            this.hotKeyService = null;
        }

        #endregion

        #region  IApplicationService implementation

        public override void Startup()
        {
            logger.For().Debug("Starting {service} ...",nameof(NonInteractiveAppService));

            // Set before serverService.Startup so that the startup sees background mode.
            this.serverService.IsBackground = true;

            // EnsureHandle creates the native window without showing it. The handle is zero when
            // there is no main window.
            nint handle = this.MainWindow?.EnsureHandle() ?? IntPtr.Zero;

            this.clientService.MainWindowHandle = handle;
            // The handle is assigned before Initialize runs. A zero handle or a failed
            // initialization quits the client and skips server startup and helper services.
            if (handle == IntPtr.Zero || !this.clientService.Initialize())
            {
                OnClientQuit();
                return;
            }

            this.serverService.Startup();

            StartServices();
        }

        public override void Shutdown()
        {
            // The process identity is stopped only when Shutdown(false) reports true.
            if (this.serverService.Shutdown(false))
            {
                this.processIdentity?.Stop();
                this.processIdentity = null;
            }
        }

        public override void OnExit()
        {
            // Helper services are torn down before the base exit logic runs.
            ShutdownServices();
            base.OnExit();
        }

        #endregion

        #region  IClientEventListener implementation

        public override void OnClientHide()
        {
            base.OnClientHide();
            // Guards against hiding a native window that has already been destroyed.
            if (this.MainWindow?.IsWindow() != true)
            {
                this.logger.For().Debug("The main window has been closed. Can't hide it again.");
                return;
            }

            this.logger.For().Debug("The client is requested to hide main window.");

            if (this.MainWindow?.IsVisible == true)
                this.MainWindow?.Hide();
        }

        public override void OnClientQuit()
        {
            ShutdownServices();

            // The about dialog is closed on quit. The settings dialog is closed in
            // OnServerLoggingOut instead.
            if (aboutDialog?.IsWindow ?? false)
            {
                aboutDialog.Close();
            }

            base.OnClientQuit();
        }

        #endregion

        #region  IServerEventListener implementation

        public override void OnServerAuthenticate(IAuthenticationScreen screen)
        {
            base.OnServerAuthenticate(screen);

            // Logs in automatically from group policies. On failure, the error is logged, NotAuth
            // is recorded and the client shuts down.
            if (!screen.AutoLogin(groupPolicies, out string error, null, false))
            {
                logger.For().Error(error);
                this.exitCode = ExitCode.NotAuth;
                this.serverService.Shutdown();
            }
        }

        public override void OnServerAuthenticationFailed(ServerAuthenticationFailedEventArgs args)
        {
            base.OnServerAuthenticationFailed(args);
            this.exitCode = ExitCode.AuthFailure;
            this.serverService.Shutdown();
        }

        public override void OnServerCertificateError(ServerCertificateErrorEventArgs args)
        {
            base.OnServerCertificateError(args);

            // WarnButProceed, which is logged as a self-signed certificate, continues the
            // connection through the server with the secondary connection from the event. Every
            // other code ends the client with CertificateError.
            if (args.PeerCertificateErrorCode == PeerCertificateErrorCode.WarnButProceed)
            {
                logger.For().Warn("Self-signed certificate detected in {ServerURL}.", args.Url);
                args.Server?.ProceedToConnection(args.SecondaryConnection);
            }
            else
            {
                logger.For().Error("Failed to connect to {ServerURL} for error {Error}", args.Url, args.Error);
                this.exitCode = ExitCode.CertificateError;
                this.serverService.Shutdown();
            }
        }

        public override void OnServerConnectionFailed(ConnectionFailedEventArgs args)
        {
            base.OnServerConnectionFailed(args);
            this.exitCode = ExitCode.ServerConnetionFailed;
            this.serverService.Shutdown();
        }

        public override void OnServerEntitlementNotFound()
        {
            base.OnServerEntitlementNotFound();
            this.exitCode = ExitCode.LaunchItemNotFound;
            this.serverService.Shutdown();
        }

        public override void OnServerError(ServerGeneralErrorEventArgs args)
        {
            base.OnServerError(args);
            // The exit code comes from the event arguments rather than a fixed value.
            this.exitCode = args.ExitCode;
            this.serverService.Shutdown();
        }

        public override void OnServerIdleTimeout(IServer server)
        {
            base.OnServerIdleTimeout(server);
            this.exitCode = ExitCode.Timeout;
            // Unlike most error handlers, this one calls Shutdown(false).
            this.serverService.Shutdown(false);
        }

        public override void OnServerLoaded(IServer server)
        {
            base.OnServerLoaded(server);
            CanShowSettings = true;
        }

        public override void OnServerLoggedIn(IServer server)
        {
            base.OnServerLoggedIn(server);

            // Clients launched through the partner API skip the launch-item check below.
            if (this.app.ParametricType == ParametricType.API)
            {
                logger.For().Info("The client is launched by Partner API.");
                return;
            }

            // A policy value for SingleAutoConnect overrides the server preference, and only null
            // falls through. For example, a null policy with a preference of true passes. A policy
            // of false with no launch item ends the client with InvalidArguments.
            var singleAutoConnect = this.groupPolicies.SingleAutoConnect ?? server.ParametricPreference?.SingleAutoConnect;
            if (singleAutoConnect != true && string.IsNullOrEmpty(GetAutoLaunchItem()))
            {
                logger.For().Error("Could not start client in nonInteractive mode without desktop/application specified.");
                this.exitCode = ExitCode.InvalidArguments;
                this.serverService.Shutdown();
            }
        }

        public override void OnServerLoggingOut(IServer server)
        {
            base.OnServerLoggingOut(server);

            // close all content dialog instances
            this.contentDialogService.Hide(this.MainWindow,null);

            if (this.settingsDialog?.IsWindow ?? false)
            {
                this.settingsDialog.Close();
            }
        }

        public override void OnServerLoggedOut(IServer server)
        {
            base.OnServerLoggedOut(server);
            // Cleared before shutdown, so settings cannot be opened after logout.
            CanShowSettings = false;
            this.serverService.Shutdown();
        }

        public override void OnServerNotInComplianceError(NotInComplianceErrorEventArgs args)
        {
            base.OnServerNotInComplianceError(args);
            this.exitCode = ExitCode.NotInCompliance;
            this.serverService.Shutdown(false);
        }

        public override void OnServerShortcutsConfirm(IServer server)
        {
            base.OnServerShortcutsConfirm(server);
            // Shortcut installation is confirmed automatically with true, without asking the user.
            server?.UserConfirmedShortcutsInstall(true);
        }

        public override void OnServerTimeout(BrokerTimeoutEventArgs args)
        {
            base.OnServerTimeout(args);

            // A broker timeout ends the client only when no meaningful forever session is running.
            // Otherwise it is only logged.
            if (!args.Server.HasMeaningfulForeverSession)
            {
                logger.For().Info("Client quits due to broker session timed out.");
                this.exitCode = ExitCode.Timeout;
                this.serverService.Shutdown();
            }
            else
            {
                logger.For().Debug("Don't quit client as there is meaningful forever session running.");
            }
        }

        #endregion

        #region  ISessionEventListener implementation

        public override void OnSessionConnected(ISession session)
        {
            base.OnSessionConnected(session);

            // Sessions in prelaunch mode are not reported to the server service.
            if (!session.InPrelaunchMode)
            {
                this.serverService.SessionConnected(session.Server);
            }
        }

        public override void OnSessionLaunchCancelled(IServer server)
        {
            base.OnSessionLaunchCancelled(server);

            this.serverService.Shutdown(false);
        }

        public override void OnSessionDisconnected(SessionDisconnectedEventArgs args)
        {
            base.OnSessionDisconnected(args);

            // Any non-empty disconnect error is recorded as Timeout. A disconnect without an error
            // keeps the current exit code.
            if (!string.IsNullOrEmpty(args.Error))
                this.exitCode = ExitCode.Timeout;

            this.serverService.Shutdown(false);
        }

        public override void OnSessionLaunchFailed(LaunchFailedEventArgs args)
        {
            base.OnSessionLaunchFailed(args);
            // Records LaunchFailure and calls Shutdown(false), as the other session handlers do.
            this.exitCode = ExitCode.LaunchFailure;
            this.serverService.Shutdown(false);
        }

        #endregion
    }
}
