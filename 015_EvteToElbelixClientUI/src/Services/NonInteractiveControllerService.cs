/*
 * Runs the client with no user interaction: the constructor subscribes to Prism events, and the
 * handlers turn each failure into a process exit code followed by a server-service shutdown,
 * instead of showing the user anything. A host sets MainWindow and then calls Initialize.
 * Initialize starts the client and server services, shows a tray icon and may force a connection
 * to a server URL set by group policy. After login, OnServerLoggedIn checks that a desktop or
 * application to launch is known. The subscription tokens are the shared state; OnClientQuit
 * disposes them, and most handlers write System.Environment.ExitCode before they call Shutdown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.SdkExtensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.Views;
using EvteTo.Elbelix.Extensions.MVVM;

namespace EvteTo.Elbelix.Client.UI.Services
{
    internal partial class NonInteractiveControllerService : BindableBase, IUIControllerService
    {
        /// <summary>
        /// Services supplied to the constructor; in the code shown, each is assigned only there.
        /// </summary>
        private IApplicationAccessor applicationAccessor;
        private IContentDialogService contentDialogService;
        private IClientService clientService;
        private IEventAggregator eventAggregator;
        private IGroupPolicies groupPolicies;
        private ILogger logger;
        private INotificationService notificationService;
        private IParametricLauncher parametricLauncher;
        private IServerService serverService;
        private IServerSettingsViewService serverSettingsViewService;
        private IApplicationResources applicationResources;

        /// <summary>
        /// Constructor
        /// </summary>
        public NonInteractiveControllerService(IApplicationAccessor applicationAccessor,
                                    IContentDialogService contentDialogService,
                                    IClientService clientService,
                                    IEventAggregator eventAggregator,
                                    IGroupPolicies groupPolicies,
                                    ILogger<NonInteractiveControllerService> logger,
                                    INotificationService notificationService,
                                    IParametricLauncher parametricLauncher,
                                    IServerService serverService,
                                    IServerSettingsViewService serverSettingsViewService,
                                    IApplicationResources applicationResources)
        {
            this.applicationAccessor = applicationAccessor;
            this.contentDialogService = contentDialogService;
            this.clientService = clientService;
            this.eventAggregator = eventAggregator;
            this.groupPolicies = groupPolicies;
            this.logger = logger;
            this.notificationService = notificationService;
            this.parametricLauncher = parametricLauncher;
            this.serverService = serverService;
            this.serverSettingsViewService = serverSettingsViewService;
            this.applicationResources = applicationResources;

            // With a strong reference, Prism keeps these handler delegates alive without relying
            // on this object staying referenced, so the tokens must be disposed in OnClientQuit to
            // remove them from the aggregator.
            const bool keepSubscriberReferenceAlive = true;
            // Every handler runs on the UI thread (ThreadOption.UIThread), so it can safely touch
            // WPF objects such as MainWindow and Application.Current.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<ClientQuitEvent>().Subscribe(
                     OnClientQuit,
                     ThreadOption.UIThread,
                     keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
                eventAggregator.GetEvent<ServerAuthenticateEvent>().Subscribe(
                     OnAuthenticationRequired,
                     ThreadOption.UIThread,
                     keepSubscriberReferenceAlive));

            // Authentication failures, connection failures and general server errors share
            // OnErrorHandler and differ only in exit code and log text; all three log the server
            // URI and the error text.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<ServerAuthenticationFailedEvent>().Subscribe(
                    (args) =>
                    {
                        OnErrorHandler(
                            ExitCode.FAILED_CANNOT_LOGIN,
                            $"Failed to login '{args.Server.Uri}' due to '{args.Error}' " +
                            "from event 'ServerAuthenticationFailedEvent'.");
                    },
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
                eventAggregator.GetEvent<ServerConnetionFailedEvent>().Subscribe(
                    (args) =>
                    {
                        OnErrorHandler(
                            ExitCode.PRIMARY_CONNECTION_UNAVAILABLE,
                            $"Failed to login '{args.Server.Uri}' due to '{args.Error}' " +
                            "from event 'ServerConnetionFailedEvent'.");
                    },
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
                eventAggregator.GetEvent<ServerGeneralErrorEvent>().Subscribe(
                    (args) =>
                    {
                        OnErrorHandler(
                            ExitCode.GENERAL_EXCEPTION,
                            $"Failed to login '{args.Server.Uri}' due to '{args.Error}' " +
                            "from event 'ServerGeneralErrorEvent'.");
                    },
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
               eventAggregator.GetEvent<ServerCertificateErrorEvent>().Subscribe(
                   OnServerCertificateError,
                   ThreadOption.UIThread,
                   keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
                eventAggregator.GetEvent<ServerLoggedInEvent>().Subscribe(
                    OnServerLoggedIn,
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            // The server service is shut down only when a server comes with the event, but
            // settings are disabled in either case.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<ServerLoggedOutEvent>().Subscribe(
                ((server) =>
                {
                    if (server != null)
                    {
                        this.serverService.Shutdown(true);
                    }

                    CanShowSettings = false;
                }),
                ThreadOption.UIThread,
                keepSubscriberReferenceAlive));

            // The exit code is set only when the disconnect carries an error text; a clean
            // disconnect leaves System.Environment.ExitCode unchanged, for example 0 if nothing
            // set it earlier.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<SessionDisconnectedEvent>().Subscribe(
                (args) =>
                {
                    this.logger.Info("Client quits due to session {SessionId} was disconnected.", args.Session.Id);

                    if (!string.IsNullOrEmpty(args.Error))
                    {
                        System.Environment.ExitCode = (int)ExitCode.CLIENT_ATTACH_SESSION_FAILED;
                    }

                    this.serverService.Shutdown(false);
                }, ThreadOption.UIThread, keepSubscriberReferenceAlive));

            // A failed launch ends the client with LAUNCH_ITEM_FAILED, and the error text is
            // written to the log.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<LaunchFailedEvent>().Subscribe(
                 ((args) =>
                 {
                     this.logger.Error("Client quits due to launch failed for {Error}.", args.ErrorMessage);
                     System.Environment.ExitCode = (int)ExitCode.LAUNCH_ITEM_FAILED;
                     this.serverService.Shutdown(false);
                 }),
                 ThreadOption.UIThread,
                 keepSubscriberReferenceAlive));

            // An idle timeout reuses the CLIENT_ATTACH_SESSION_FAILED exit code that the
            // session-disconnect path also uses.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<IdleTimeoutEvent>().Subscribe(
                 ((server) =>
                 {
                     this.logger.Error("Client quits due to idle timed out.");
                     System.Environment.ExitCode = (int)ExitCode.CLIENT_ATTACH_SESSION_FAILED;
                     this.serverService.Shutdown(false);
                 }),
                 ThreadOption.UIThread,
                 keepSubscriberReferenceAlive));

            // No one can answer a prompt in this mode, so a shortcut-install confirmation is
            // answered with true right away.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<ShortcutsInstallConfirmEvent>().Subscribe(
                    ((server) =>
                    {
                        server.UserConfirmedShortcutsInstall(true);
                    }), ThreadOption.UIThread, keepSubscriberReferenceAlive));

            // Unlike the session and launch handlers, this one calls Shutdown with true, the same
            // argument OnErrorHandler uses.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<ShowErrorAndLogoffServerEvent>().Subscribe(
                    ((args) =>
                   {
                       this.logger.Error("Client quits in nonInteractive mode due to {Error}", args.ErrorMessage);
                       System.Environment.ExitCode = (int)ExitCode.GENERAL_EXCEPTION;
                       this.serverService.Shutdown(true);
                   }),
                   ThreadOption.UIThread,
                   keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
                eventAggregator.GetEvent<SwitchProtocolEvent>().Subscribe(
                    ((args) =>
                    {
                        OnSwitchProtocol(args);
                    }), ThreadOption.UIThread, keepSubscriberReferenceAlive));

            subscriptionTokens.Add(
                eventAggregator.GetEvent<EntitlementLaunchCancelledEvent>().Subscribe(
                    ((server) =>
                    {
                        this.logger.Info("Entitlement launching is canceled.");
                        // but don't need to update system.Environment.ExitCode as the normal exit code is 0, aligned with other language.
                        this.serverService.Shutdown(false);
                    }),
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            // This event has no payload, so the handler is given as a parameterless Action and the
            // log message is fixed.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<EntitlementNotFoundEvent>().Subscribe(new System.Action(() =>
                    {
                        this.OnErrorHandler(ExitCode.LAUNCH_ITEM_NOT_FOUND, "Entitlement not found");
                    }),
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            // Whether the broker timeout ends the client depends only on
            // HasMeaningfulForeverSession; when such a session is running, the timeout is only
            // logged at debug level.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<BrokerTimeoutEvent>().Subscribe(
                    ((server) =>
                    {
                        // Don't quit client if the meaningful forever session is running. (some session connected)
                        if (!server.HasMeaningfulForeverSession)
                        {
                            this.logger.Info("Client quits due to broker session timed out.");

                            System.Environment.ExitCode = (int)ExitCode.CLIENT_ATTACH_SESSION_FAILED;
                            this.serverService.Shutdown(true);
                        }
                        else
                        {
                            this.logger.Debug("Don't quit client as there is meaningful forever session running.");
                        }
                    }),
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));

            // The tunnel error brings its own ExitCode value, which is passed through unchanged
            // instead of being mapped to a fixed code.
            subscriptionTokens.Add(
                eventAggregator.GetEvent<ShowTunnelErrorEvent>().Subscribe(
                    ((args) =>
                    {
                        this.OnErrorHandler(args.ErrorCode, args.ErrorMessage);
                    }),
                    ThreadOption.UIThread,
                    keepSubscriberReferenceAlive));
        }

        /// <summary>
        /// A field initializer runs before the constructor body, so this list already exists when
        /// the subscriptions above are added.
        /// </summary>
        private List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

        /// <summary>
        /// A non-empty DesktopName from group policy wins over the parametric entitlement of the
        /// current server. For example, DesktopName "" and entitlement "X" give "X". When both are
        /// missing, the result is null or empty.
        /// </summary>
        private string GetLaunchItem()
        {
            var item = !string.IsNullOrEmpty(groupPolicies.DesktopName) ? groupPolicies.DesktopName : serverService.Current.ParametricPreference?.Entitlement;

            this.logger.Debug($"Launch item for nonInteractive mode is '{item}'");
            return item;
        }

        /// <summary>
        /// Settings are enabled before the Partner API check, so they stay available even when
        /// launching is left to the partner caller.
        /// </summary>
        private void OnServerLoggedIn(IServer server)
        {
            CanShowSettings = true;

            if (clientService.LaunchedByPartnerAPI)
            {
                this.logger.Debug("The client is launched by Partner API.");
                return;
            }

            this.logger.Debug("The client is not launched by Partner API.");
            // An empty launch item is accepted only when single auto connect is enabled; otherwise
            // the client exits with NOT_SUPPORTED. A missing ParametricPreference counts as not
            // enabled, because the comparison with true fails for null.
            if (string.IsNullOrEmpty(GetLaunchItem()))
            {
                // Shut down the client if neither the parametric preferences nor the group policies enable single auto connect.
                if (server.ParametricPreference?.SingleAutoConnect != true
                    && groupPolicies.SingleAutoConnect != true)
                {
                    this.logger.Error("Could not start client in nonInteractive mode without desktop/application specified.");
                    System.Environment.ExitCode = (int)ExitCode.NOT_SUPPORTED;
                    this.serverService.Shutdown(true);
                }
            }
        }
    }

    #region IUIControllerService Members

    internal partial class NonInteractiveControllerService
    {
        #region Properties

        /// <summary>
        /// Set from outside; Initialize passes its handle to the client service, and the dialogs
        /// use it as their owner.
        /// </summary>
        public Window MainWindow { get; set; }

        public bool CanShowMainWindow => false;

        private bool canShowSettings;
        /// <summary>
        /// SetProperty from BindableBase raises PropertyChanged only when the value actually
        /// changes; only this class can change it.
        /// </summary>
        public bool CanShowSettings
        {
            get => canShowSettings;
            private set => SetProperty(ref canShowSettings, value);
        }

        private DelegateCommand exitCommand;
        /// <summary>
        /// Built once on first access and cached. When the current server is null or has no
        /// meaningful sessions, shutdown is published at once with no confirmation.
        /// </summary>
        public DelegateCommand ExitCommand
        {
            get => exitCommand = exitCommand ?? new DelegateCommand(new System.Action(() =>
            {
                // Do not distinguish whether from parametric logon or not.
                if (serverService.Current?.MeaningfulSessions.Any() == true)
                {
                    OnClientExitConfirmAsync();
                }
                else
                {
                    eventAggregator.GetEvent<ShutdownEvent>().Publish(true);
                }
            }));
        }

        private DelegateCommand settingsCommand;
        public DelegateCommand SettingsCommand
        {
            // When an earlier settings dialog is still a live window, it is brought forward, so a
            // second one is never opened.
            get => settingsCommand = settingsCommand ?? new DelegateCommand(new System.Action(() =>
            {
                if ((settingsDialog?.IsWindow ?? false))
                {
                    settingsDialog.Activate();
                    return;
                }

                var server = serverService.Current;
                var entitlement = server.LookupEntitlement(GetLaunchItem());
                // Desktop-specific settings are shown only for an entitlement that exists and is a
                // desktop; anything else opens the general settings, and the entitlement name
                // passed is then null if no entitlement was found.
                var settingType = entitlement != null && entitlement.IsDesktop ? SettingType.DesktopOrApp : SettingType.General;

                settingsDialog = serverSettingsViewService.ShowDialog(server, settingType, entitlement?.Name);
            }));
        }

        /// <summary>
        /// The most recently opened settings dialog, kept so SettingsCommand can reuse it while it
        /// is open.
        /// </summary>
        private IDialogWindowEx settingsDialog;

        /// <summary>
        /// The tray image comes straight from the application accessor each time it is read.
        /// </summary>
        public ImageSource NotifyIcon => applicationAccessor.NotifyIcon;

        /// <summary>
        /// Set by Initialize from the notification service, which receives this controller.
        /// </summary>
        public FrameworkElement SystemTrayIcon { get; private set; }
        #endregion

        #region method

        /// <summary>
        /// The order matters: the window handle must reach the client service before
        /// clientService.Initialize runs, and the server service is marked as background before
        /// Startup. If client initialization fails, the client quits and false is returned, and
        /// nothing after that point runs.
        /// </summary>
        public bool Initialize()
        {
            if (MainWindow != null)
            {
                clientService.MainWindowHandle = MainWindow.Handle();
            }

            if (!clientService.Initialize())
            {
                OnClientQuit();
                return false;
            }

            // No need to keep connecting as user can't make a change to select another server
            serverService.IsBackground = true;
            serverService.Startup();

            SystemTrayIcon = notificationService.ShowIcon(this);
            var serverUri = groupPolicies.ServerURL.BuildHttpsUri();
            // The policy server URL is used only when BuildHttpsUri produces a URI and the client
            // was started neither from a URI nor from the command line, so those launch paths keep
            // their own server choice.
            if (serverUri != null && !parametricLauncher.IsFromURI && !parametricLauncher.IsFromCLI)
            {
                logger.Debug("Forced to connect to server '{ServerURL}' by policy setting.", groupPolicies.ServerURL);
                this.serverService.RequestConnect(serverService.Resolve(serverUri));
            }

            return true;
        }

        /// <summary>
        /// Nothing needs loading in this controller, so loading always reports success.
        /// </summary>
        public bool Load()
        {
            return true;
        }

        public void NavigateTo(string target, NavigationParameters parameters = null)
        {
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Disposing each token unsubscribes its handler; clearing the list means a second call
        /// does nothing with the tokens.
        /// </summary>
        private void OnClientQuit()
        {
            foreach (var token in subscriptionTokens)
            {
                token.Dispose();
            }

            subscriptionTokens.Clear();

            // MainWindow's reference to this object is a DataContext. Closing the 
            // main window might be the last reference to this object. So close the 
            // main window before shutdown the application. It will trigger clean 
            // up in this object.
            MainWindow?.Close();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Sign-in is attempted automatically with the group-policy values; on failure, AutoLogin's
        /// error text becomes the logged message, and the exit code is FAILED_CANNOT_LOGIN.
        /// </summary>
        private void OnAuthenticationRequired(IAuthenticationScreen screen)
        {
            if (!screen.AutoLogin(groupPolicies, out string error))
            {
                OnErrorHandler(ExitCode.FAILED_CANNOT_LOGIN, error);
            }
        }

        private void OnServerCertificateError(ServerCertificateErrorEventArgs args)
        {
            // It must be the self-signed certificate or invalid SSL when PeerCertificateErrorCode is PC_CERTERR_UNTRUSTEDROOT or PC_CERTERR_GENERALERROR
            if (args.PeerCertificateErrorCode == PeerCertificateErrorCode.PC_CERTERR_UNTRUSTEDROOT
                  || args.PeerCertificateErrorCode == PeerCertificateErrorCode.PC_CERTERR_GENERALERROR)
            {
                logger.Warn("Self-signed certificate detected in {ServerURL}.", args.Url);
                // When args.Server is null, the connection does not proceed, and the client does
                // not exit either.
                args.Server?.ProceedToConnection(args.SecondaryConnection);
            }
            else
            {
                logger.Error("Failed to connect to {ServerURL} for error {Error}", args.Url, args.Error);
                // Any other certificate error ends the client with CLIENT_INSTANCE_CONFIGURED
                // after logging the URL and the error.
                System.Environment.ExitCode = (int)ExitCode.CLIENT_INSTANCE_CONFIGURED;
                serverService.Shutdown(true);
            }
        }

        /// <summary>
        /// Common failure path: the exit code is recorded first, so it is already in place when
        /// Shutdown(true) starts ending the process, and then the message is logged.
        /// </summary>
        private void OnErrorHandler(ExitCode exitCode, string error)
        {
            System.Environment.ExitCode = (int)exitCode;
            this.logger.Error(error);
            serverService.Shutdown(true);
        }

        /// <summary>
        /// Called from ExitCommand only when meaningful sessions exist. Primary (Yes) is the
        /// default button; only that answer publishes ShutdownEvent, while No or closing the dialog
        /// leaves the client running.
        /// </summary>
        private async void OnClientExitConfirmAsync()
        {
            var dialog = contentDialogService.CreateReadableContentDialog(Resources.ExitApplicationConfirm_Title, Resources.ExitApplicationConfirm_Text);
            dialog.PrimaryButtonText = Resources.YES_Text;
            dialog.CloseButtonText = Resources.NO_Text;
            dialog.DefaultButton = ContentDialogButton.Primary;

            // ConfigureAwait(true) resumes on the UI thread, so the ShutdownEvent is published
            // from the dispatcher like the other handlers.
            var contentDialogResult = await contentDialogService.ShowAsync(dialog, MainWindow).ConfigureAwait(true);
            if (contentDialogResult == ContentDialogResult.Primary)
            {
                eventAggregator.GetEvent<ShutdownEvent>().Publish(true);
                return;
            }
        }

        /// <summary>
        /// Shows the protocol-switch view with a view model built from the event's entitlement id,
        /// existing protocol and server, owned by the main window. The dialog result is awaited but
        /// not used here.
        /// </summary>
        private async void OnSwitchProtocol(SwitchProtocolEventArgs args)
        {
            var view = new SwitchProtocolView()
            {
                DataContext = new SwitchProtocolViewModel(args.EntitlementId, args.ExistingProtocol, args.Server)
            };

            var mainWindow = this.MainWindow;

            await contentDialogService.ShowAsync(view, mainWindow).ConfigureAwait(true);
        }

        #endregion
    }
    #endregion
}
