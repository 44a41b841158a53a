/*
 * Drives the client without a main window. Startup initializes the client service, subscribes to
 * the shortcut and app-association completion events, and then starts the server service. The
 * server callbacks log what happened; on failure they record an exit code and call Shutdown(true)
 * on the server service. Authentication is attempted automatically and two certificate warning
 * codes are accepted. A separate shutdown path runs once both the shortcut install and the
 * association registration have reported success, in either order. The subscription tokens are
 * disposed when the client quits.
 */
namespace EvteTo.Elbelix.Client.UI.Services
{
    using System.Collections.Generic;
    using System.Windows;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using Prism.Events;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.UI.Contracts;
    using EvteTo.Elbelix.Client.Events;
    using EvteTo.Elbelix.Client.Infra;
    using EvteTo.Elbelix.Client.SdkExtensions;

    internal class AppMgtAppService : BaseApplicationService
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger logger;
        /// <summary>
        /// Both flags are set only by the completion handlers, and shutdown happens only when both
        /// are true.
        /// </summary>
        private bool isShortcutsInstallDone;
        private bool isAppAssociationRegisterDone;

        protected override Window MainWindow => null;

        protected override ILogger Logger => logger;

        /// <summary>
        /// Holds the tokens from the subscriptions made in Startup so that OnClientQuit can release
        /// them.
        /// </summary>
        private List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

        public AppMgtAppService(IApplication app,
                            IEventAggregator eventAggregator,
                            IClientService clientService,
                            IServerService serverService,
                            IStringLocalizer localizer,
                            INotificationService notificationService) : base(app, clientService, serverService, localizer, notificationService)
        {
            logger = app.GetLogger<AppMgtAppService>();
            this.eventAggregator = eventAggregator;
        }

        public override void Startup()
        {
            logger.For().Debug("Starting {service} ...", nameof(AppMgtAppService));

            // A false result from Initialize triggers the quit handling.
            if (!clientService.Initialize())
            {
                OnClientQuit();
            }

            // Both handlers run on the UI thread, so the two completion flags are read and written
            // on one thread.
            subscriptionTokens.Add(eventAggregator.GetEvent<ShortcutsUpdatedEvent>().Subscribe(OnShortcutsInstallDone, ThreadOption.UIThread));
            subscriptionTokens.Add(eventAggregator.GetEvent<AppAssociationUpdatedEvent>().Subscribe(OnAppAssociationRegisterDone, ThreadOption.UIThread));

            // Subscribing before the server starts lets completion events published after this
            // point reach the handlers.
            serverService.Startup();
        }

        public override void Shutdown()
        {
            serverService.Shutdown(true);
        }

        public override void OnClientQuit()
        {
            foreach (var subscriptionToken in subscriptionTokens)
            {
                subscriptionToken.Dispose();
            }

            // Clearing the list means a second quit does not dispose the same tokens again.
            subscriptionTokens.Clear();

            base.OnClientQuit();
        }

        public override void OnServerLoggedOut(IServer server)
        {
            logger.For().Debug("{server}", server?.Uri);

            serverService.Shutdown(true);
        }

        public override void OnServerShortcutsConfirm(IServer server)
        {
            base.OnServerShortcutsConfirm(server);
            // After the base handling, the shortcut install is confirmed with true.
            server.UserConfirmedShortcutsInstall(true);
        }

        public override void OnServerConnecting(IServer server)
        {
            logger.For().Debug("{server}", server.Uri);

            // Enforced launch is switched off for each server as it connects.
            server.EnforcedLaunchEnabled = false;
        }

        public override void OnServerConnectionFailed(ConnectionFailedEventArgs args)
        {
            logger.For().Error("{Error}", args.Error);

            // Each failure handler sets exitCode before shutting down, so the stored code names
            // the failure.
            exitCode = ExitCode.ServerConnetionFailed;
            serverService.Shutdown(true);
        }

        public override void OnServerAuthenticationFailed(ServerAuthenticationFailedEventArgs args)
        {
            logger.For().Error("{Error}", args.Error);

            exitCode = ExitCode.AuthFailure;
            serverService.Shutdown(true);
        }

        public override void OnServerAuthenticate(IAuthenticationScreen screen)
        {
            logger.For().Info("{Screen}", screen.Name);

            // A screen that already carries an error ends the run with AuthFailure, and no login
            // is tried.
            if (!string.IsNullOrEmpty(screen.Error))
            {
                logger.For().Error("{Error}", screen.Error);

                exitCode = ExitCode.AuthFailure;
                serverService.Shutdown(true);
                return;
            }

            // Tries an automatic login using groupPolicies and a list holding "AnonymousAuth". A
            // false result logs the returned message and ends the run with NotAuth.
            if (!screen.AutoLogin(groupPolicies, out string errorMessage, new List<string>() { "AnonymousAuth" }, false))
            {
                logger.For().Error("{Error}", errorMessage);

                exitCode = ExitCode.NotAuth;
                serverService.Shutdown(true);
            }
        }

        public override void OnServerCertificateError(ServerCertificateErrorEventArgs args)
        {
            // WarnButProceed and ServerCertMismatch are logged as warnings and the connection
            // proceeds. Any other code is logged as an error and ends the run with
            // CertificateError.
            if (args.PeerCertificateErrorCode == PeerCertificateErrorCode.WarnButProceed
                || args.PeerCertificateErrorCode == PeerCertificateErrorCode.ServerCertMismatch)
            {
                logger.For().Warn("Self-signed certificate detected in {Url}.", args.Url);

                var server = args.Server;
                // With no server in the args, nothing proceeds, yet the method returns without
                // shutting down.
                if (server != null)
                {
                    server.ProceedToConnection(args.SecondaryConnection);
                }
                return;
            }

            logger.For().Error("Failed to connect to '{Url}' for error '{Error}'", args.Url, args.Error);

            exitCode = ExitCode.CertificateError;
            serverService.Shutdown(true);
        }

        private void OnShortcutsInstallDone(ShortcutsUpdatedEventArgs args)
        {
            // A report that shortcuts were not installed is ignored: the flag stays false and no
            // shutdown follows.
            if (!args.IsInstalled)
            {
                return;
            }

            logger.For().Info("Installing shortcuts done.");

            isShortcutsInstallDone = true;
            // If the association event arrived first, its flag is already set and this call shuts
            // down. Otherwise the association handler does so later.
            if (isAppAssociationRegisterDone)
            {
                logger.For().Info("All of operations for InstallShortcutsThenQuit done, quits client now.");
                serverService.Shutdown(true);
            }
        }

        private void OnAppAssociationRegisterDone(AppAssociationUpdatedEventArgs args)
        {
            if (!args.IsRegistered)
            {
                return;
            }

            logger.For().Info("Installing application association done.");

            isAppAssociationRegisterDone = true;
            if (isShortcutsInstallDone)
            {
                logger.For().Info("All of operations for InstallShortcutsThenQuit done, quits client now.");
                serverService.Shutdown(true);
            }
        }

        public override void OnServerError(ServerGeneralErrorEventArgs args)
        {
            logger.For().Error("{Error}", args.Message);

            // Unlike the other failure handlers, this one takes its exit code from the event args.
            exitCode = args.ExitCode;
            serverService.Shutdown(true);
        }
    }
}
