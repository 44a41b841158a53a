/*
 * The application's main window. It sizes itself to the screen's work area and shows a placeholder
 * logo. Once loaded, it swaps the logo for a Prism "MainRegion" host and registers the dialogs and
 * navigation views. It then either marks that region ready with ServersView or starts the
 * application through app.Run. Close requests are cancelled: after any content dialog is
 * dismissed, the window hides and app.OnClosing runs. The window really closes only through
 * Destroy, which unhooks OnClosing and ends in OnClosed scheduling a forced shutdown. The
 * isClosing flag is shared by OnClosing and Destroy to ignore repeated close requests.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using Prism.Ioc;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Remote;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Views.Settings;

namespace EvteTo.Elbelix.Client.UI.Views {
    public class MainWindow : ModernWindow {
        /// <summary>
        /// Default size is clamped to the work area in the constructor, so a 1280x720 work area
        /// gives a 1280x720 window.
        /// </summary>
        private const double DefaultWidth = 1290;
        private const double DefaultHeight = 840;
        /// <summary>
        /// Minimum size is applied only in OnContentRendered, after the first render.
        /// </summary>
        private const double MinimumWidth = 600;
        private const double MinimumHeight = 480;

        private readonly MainApplication app;
        private readonly ILogger logger;
        /// <summary>
        /// Both services are resolved from the container on first Value access; TryResolve can
        /// yield null, so every use checks for it.
        /// </summary>
        private Lazy<IContentDialogService> contentDialogService;
        private Lazy<IRegionService> regionService;
        /// <summary>
        /// True while a hide-instead-of-close is in progress or after Destroy began, so further
        /// Closing events return early.
        /// </summary>
        private bool isClosing = false;

        public MainWindow(MainApplication app) : base() {
            this.app = app;
            logger = app.GetLogger<MainWindow>();

            Loaded += OnLoaded;
            Closing += OnClosing;

            contentDialogService = new Lazy<IContentDialogService>(() => app.Container.TryResolve<IContentDialogService>());
            regionService = new Lazy<IRegionService>(() => app.Container.TryResolve<IRegionService>());

            Title = Properties.Resources.ApplicationName;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Rect workArea = SystemParameters.WorkArea;
            Width = Math.Min(DefaultWidth, workArea.Width);
            Height = Math.Min(DefaultHeight, workArea.Height);

            Icon = app.Icon;

            SetInitialContent();
        }

        private void SetInitialContent() {
            // Placeholder logo shown until the region is attached; DestroyCore puts it back before
            // closing so region views are released.
            Content = new Image() {
                Width = 64,
                Height = 64,
                Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Assets/viewclient.png")),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 64)
            };
        }

        private void SetRegion() {
            // Repeat calls from OnLoaded and EnsureLoaded stop here; the placeholder Image carries
            // no region name, so the first call continues.
            if (RegionManager.GetRegionName(Content as DependencyObject) == "MainRegion") {
                logger.For().Debug("The {Region} on main window is already set.", "MainRegion");
                return;
            }
            logger.For().Debug("Set {Region} on main window.", "MainRegion");

            ContentControl content = new ContentControl();
            RegionManager.SetRegionName(content, "MainRegion");
            Content = content;

            // Registration happens each time a fresh region host is installed, which follows the
            // placeholder set by the constructor or DestroyCore.
            RegisterTypes(app.Container);
        }

        /// <summary>
        /// Registers common Views and services.
        /// </summary>
        private void RegisterTypes(IContainerExtension container) {
            logger.For().Info("Registering types and views...");

            // Dialog related views
            container.RegisterDialog<AboutView>();
            // ServerSettingsView and AboutView are registered both as dialogs and below as
            // navigation targets.
            container.RegisterDialog<FileInstallationView>();
            container.RegisterDialog<ServerSettingsView>();

            // A session opens its remote window through this factory
            container.RegisterSingleton<ISessionConnectionFactory, SessionConnectionFactory>();

            // Navigation related views
            container.RegisterForNavigation<RefreshingView>();
            container.RegisterForNavigation<ServersView>();
            container.RegisterForNavigation<NewServerView>();
            container.RegisterForNavigation<ConnectingView>();
            container.RegisterForNavigation<AuthenticatingView>();
            container.RegisterForNavigation<ConnectFailedView>();
            container.RegisterForNavigation<NetworkValidationFailedView>();
            container.RegisterForNavigation<AuthenticationFailedView>();
            container.RegisterForNavigation<EntitlementsView>();
            container.RegisterForNavigation<CreateOrEditEntitlementFolderView>();
            container.RegisterForNavigation<FolderEntitlementsView>();
            container.RegisterForNavigation<LaunchingView>();
            container.RegisterForNavigation<LaunchFailedView>();
            container.RegisterForNavigation<LoggingOutView>();
            container.RegisterForNavigation<LoggedOutView>();
            container.RegisterForNavigation<NotInComplianceErrorView>();
            container.RegisterForNavigation<CertificateErrorView>();
            container.RegisterForNavigation<KioskConnectingView>();
            container.RegisterForNavigation<KioskLaunchingView>();

            container.RegisterForNavigation<ClientSettingsView>();
            container.RegisterForNavigation<ServerSettingsView>();
            container.RegisterForNavigation<AboutView>();
            container.RegisterForNavigation<ServerHomeView>();

            // Auth related views
            container.RegisterForNavigation<AnonymousLoginView>("AnonymousAuth");
            container.RegisterForNavigation<DisclaimerView>("Disclaimer");
            container.RegisterForNavigation<SecurIdPasscodeAuthView>("SecurIdPasscode");
            container.RegisterForNavigation<SecurIdNextTokencodeAuthView>("SecurIdNextTokencode");
            container.RegisterForNavigation<SecurIdPinChangeAuthView>("SecurIdPinChange");
            container.RegisterForNavigation<SecurIdWaitAuthView>("SecurIdWait");
            container.RegisterForNavigation<OAuthCodeView>("OAuthCode");
            container.RegisterForNavigation<PeerCertificateView>("PeerCertificate");
            container.RegisterForNavigation<SmartCardAuthView>("SmartCardAuth");
            container.RegisterForNavigation<SmartCardAuthView>("SmartCardReAuth");
            container.RegisterForNavigation<WindowsPasswordAuthView>("WindowsPassword");
            container.RegisterForNavigation<WindowsPasswordChangeAuthView>("WinPwdChange");

            // Settings Views
            container.RegisterForNavigation<ApplicationSettingView>();
            container.RegisterForNavigation<GeneralSettingView>();
            container.RegisterForNavigation<BlastSettingView>();
            container.RegisterForNavigation<CallsSharingSettingView>();
            container.RegisterForNavigation<DataSharingView>();
            container.RegisterForNavigation<DesktopSettingView>();
            container.RegisterForNavigation<DriveSharingSettingView>();
            container.RegisterForNavigation<GeolocationSharingSettingView>();
            container.RegisterForNavigation<MultiLaunchSettingView>();
            container.RegisterForNavigation<RtavSettingView>();
            container.RegisterForNavigation<ShortcutsSettingView>();
            container.RegisterForNavigation<SSLSettingView>();
            container.RegisterForNavigation<StorageDriveRedirectionSettingView>();
            container.RegisterForNavigation<StorageSharingSettingView>();
            container.RegisterForNavigation<UsbRedirectionSettingView>();
            container.RegisterForNavigation<VIPSettingView>();
        }

        private void ApplyHWAccelerationPolicies() {
            // A null policy counts as disabled. ProcessRenderMode is process-wide and is only ever
            // switched to software here, never back.
            if (!(app.Policies.EnableHWAcceleration ?? false)) {
                logger.For().Info("The hardware acceleration is disabled.");
                RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            logger.For().Info("The main window loaded.");

            // Force a view loading to load global resources
            _ = app.AppResources;

            app.RunOnUIThread(() => {
                SetRegion();

                // If the application is already running, the region is marked ready with
                // ServersView. Otherwise the application is started, and a false result from
                // app.Run shuts it down.
                if (app.IsRunning) {
                    regionService.Value?.SetReady("MainRegion", "ServersView");
                } else {
                    if (!app.Run(null)) {
                        app.Shutdown();
                    }
                }
            }, true);
        }

        protected override void OnContentRendered(EventArgs e) {
            base.OnContentRendered(e);

            // Applied after first render rather than in the constructor, together with the
            // rendering policy.
            MinWidth = MinimumWidth;
            MinHeight = MinimumHeight;
            ApplyHWAccelerationPolicies();
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Hide main window and perform cleanup instead of closing
            e.Cancel = true;

            // A second close request while the first is still waiting on the dialog hide is
            // ignored; the event stays cancelled.
            if (isClosing) {
                logger.For().Debug("The main window is alrady going to closing.");
                return;
            }
            isClosing = true;

            logger.For().Info("The main window is closing.");

            // The window is hidden, not closed, only after the content dialog service has
            // dismissed any open dialog and invokes this callback.
            contentDialogService.Value?.Hide(this, () => {
                logger.For().Info("The main window is hidden instead of closed.");
                this.Hide();
                app.RunOnUIThread(() => {
                    app.OnClosing();
                }, true);
                // Cleared after OnClosing is queued so a later close request from the hidden
                // window is handled again.
                isClosing = false;
            });
        }

        /// <summary>
        /// Reached only through DestroyCore, which unhooks OnClosing first.
        /// </summary>
        protected override void OnClosed(EventArgs e) {
            // The Closing handler is already removed by DestroyCore, so this close cannot be
            // cancelled and runs the delayed shutdown below.
            logger.For().Info("The main window closed.");
            base.OnClosed(e);

            // Force to shutdown application after 5 seconds
            _ = System.Threading.Tasks.Task.Delay(5000).ContinueWith((task, args) => {
                // Task.Delay without a cancellation token always runs to completion, so this
                // continuation always fires five seconds after closing.
                logger.For().Info("Forcely shutdown the client application...");
                // The continuation is not guaranteed to run on the UI thread, so Shutdown is
                // marshalled through the application's Dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Application.Current.Shutdown());
            }, null, System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Should be invoked when the main window is no longer needed.
        /// </summary>
        public void Destroy() {
            logger.For().Info("The main window is going to be destroyed.");
            // Set before hiding dialogs so a Closing event raised meanwhile is ignored by
            // OnClosing.
            isClosing = true;

            // An open content dialog is dismissed first, and the real close happens in its
            // completion callback; without a dialog service it closes at once.
            if (contentDialogService.Value != null) {
                logger.For().Debug("Close the content dialog...");
                contentDialogService.Value.Hide(this, () => {
                    DestroyCore();
                });
            } else {
                DestroyCore();
            }
        }

        /// <summary>
        /// Ensures this instance is ready to work.
        /// </summary>
        public void EnsureLoaded() {
            // Once loaded, OnLoaded has already set the region. Before that, the region and render
            // policy are set now, and the later OnLoaded finds the region in place.
            if (IsLoaded) {
                logger.For().Debug("The main window is already loaded.");
                return;
            }
            SetRegion();
            ApplyHWAccelerationPolicies();
        }

        /// <summary>
        /// Do the real <see cref="Destroy"/> action.
        /// </summary>
        private void DestroyCore() {
            logger.For().Debug("Destroying the main window...");
            try {
                // Restoring the placeholder detaches the region host before closing. Removing
                // OnClosing lets Close proceed instead of being cancelled into a hide.
                SetInitialContent();
                Closing -= OnClosing;
                Close();
            } catch (Exception ex) {
                // If Close throws, the application's exit handling and shutdown are run directly
                // instead.
                logger.For().Exception(ex, "Failed to close main window.");
                app.OnExit();
                app.Current.Shutdown();
            }
        }
    }
}
