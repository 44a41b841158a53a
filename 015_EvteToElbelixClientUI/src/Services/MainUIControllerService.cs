/*
 * Drives the client's top-level UI: the main window, its navigation region, the tray commands and
 * the modal content dialogs. The constructor subscribes UI-thread handlers to many aggregator
 * events. Most handlers either send the "MainWindowRegion" region to a named view with
 * NavigationParameters, or show a ContentDialog and act on the button the user pressed. Every
 * dialog shown through ContentDialog replaces and hides the one before it, so at most one tracked
 * dialog is open at a time. Load must run after MainWindow is assigned: it wires the client,
 * auto-update, server, tray icon and hot key, then may auto-connect. Group policies decide whether
 * the main window, settings and auto-update are available.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging.Abstractions;

using Prism.Regions;
using Prism.Mvvm;
using Prism.Events;
using Prism.Commands;

using ModernWpf.Controls;

using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Extensions.MVVM;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Extensions;

using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.Views;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.Services
{
   /// <summary>
   /// Extends BindableBase so that CanShowMainWindow can notify through SetProperty and
   /// CanShowSettings through RaisePropertyChanged; the instance itself is passed to
   /// notificationService.ShowIcon in Load.
   /// </summary>
   internal class MainUIControllerService : BindableBase, IUIControllerService
   {
      #region Fields
      private readonly IRegionManager regionManager;

      private readonly IEventAggregator eventAggregator;

      private readonly ILogger logger;

      private readonly IAutoUpdateService autoUpdateService;

      private readonly IL10nAccessor l10nAccessor;

      private readonly IStringLocalizer localizer;

      private readonly INotificationService notificationService;

      private readonly IServerService serverService;

      private readonly IPreference preference;

      private readonly IGroupPolicies groupPolicies;

      private readonly IParametricLauncher parametricLauncher;

      private readonly IJumpListService jumpListService;

      private readonly IApplicationAccessor applicationAccessor;

      private readonly IContentDialogService contentDialogService;

      private readonly IServerSettingsViewService serverSettingsViewService;

      private readonly IApplicationResources applicationResources;

      private IHotKeyService hotKeyService;

      private IClientService clientService;

      /// <summary>
      /// The open update window, or null. Its Closed handler resets this field, so a later request
      /// builds a new window instead of reusing a closed one.
      /// </summary>
      private AutoUpdateView autoUpdateView;

      /// <summary>
      /// Backing field for ContentDialog; holds the dialog most recently handed to the dialog
      /// service, whether or not it is still on screen.
      /// </summary>
      private ContentDialog contentDialog;

      private bool canShowSettings;

      /// <summary>
      /// Command instances are created lazily on first read and cached here, so repeated binding
      /// reads return the same object.
      /// </summary>
      private DelegateCommand exitCommand;

      private DelegateCommand settingsCommand;

      private DelegateCommand showClientCommand;

      /// <summary>
      /// Settings window opened when the main window cannot be shown; kept so a second Settings
      /// click activates it instead of opening another.
      /// </summary>
      private IDialogWindowEx settingsDialog;
      #endregion

      #region Properties
      /// <summary>
      /// Load reads this window's handle for the client and hot-key services, and most handlers
      /// show, hide or own dialogs from it, so it has to be assigned before Load runs.
      /// </summary>
      public Window MainWindow { get; set; }
      /// <summary>
      /// Assigning a value hides the dialog currently held before storing the new one. Setting null
      /// therefore dismisses whatever is showing, and showing a broker-timeout dialog while the
      /// idle warning is up hides the warning first.
      /// </summary>
      public ContentDialog ContentDialog
      {
         get => contentDialog;
         set
         {
            contentDialog?.Hide();
            contentDialog = value;
         }
      }

      /// <summary>
      /// Starts true, but the constructor overwrites it from the DesktopName policy before any
      /// handler can read it.
      /// </summary>
      private bool canShowMainWindow = true;
      public bool CanShowMainWindow
      {
         get => canShowMainWindow;
         // Changes are stored only while no DesktopName policy is set; with a DesktopName the
         // constructor leaves the value false and later assignments, such as the one from
         // ServerLaunchedInWs1ModeEvent, are ignored.
         private set
         {
            if (string.IsNullOrEmpty(groupPolicies.DesktopName))
            {
               SetProperty(ref canShowMainWindow, value);
            }
         }
      }

      /// <summary>
      /// Computed on each read and never cached, which is why ShowContextMenuCommand raises a
      /// change notification for it. The check compares the simple type name of the first active
      /// view in the region, so it expects that region to hold at least one active view.
      /// </summary>
      public bool CanShowSettings
      {
         get
         {
            // Only an explicit true from the policy hides the entry; any other value goes on to
            // the active-view check.
            if (groupPolicies.HideSettingsInNotificationMenu == true)
            {
               // Never show settings for customers who configured to hide the entrance.
               return false;
            }

            // only show settings from the entitlements view
            return Region.ActiveViews.ElementAt(0).GetType().Name == nameof(EntitlementsView);
         }
      }

      /// <summary>
      /// Set once in Load from the notification service; null until Load reaches that step.
      /// </summary>
      public FrameworkElement SystemTrayIcon { get; private set; }

      /// <summary>
      /// Read through to the application accessor on every get, so it reflects that accessor's
      /// current icon.
      /// </summary>
      public ImageSource NotifyIcon { get => applicationAccessor.NotifyIcon; }
      #endregion

      #region Commands
      /// <summary>
      /// Returns a new command on each read. Executing it only raises PropertyChanged for
      /// CanShowSettings, so bindings re-evaluate the settings entry at the moment the context menu
      /// opens.
      /// </summary>
      public DelegateCommand ShowContextMenuCommand
      {
         get
         {
            return new DelegateCommand(() => RaisePropertyChanged(nameof(CanShowSettings)));
         }
      }

      /// <summary>
      /// Does nothing when CanShowMainWindow is false, for example under a DesktopName policy or
      /// after a Ws1-mode launch.
      /// </summary>
      public DelegateCommand ShowClientCommand
      {
         get
         {
            return showClientCommand ??= new DelegateCommand(() =>
                                                             {
                                                                if (CanShowMainWindow)
                                                                {
                                                                   logger.For().Info("The user clicked 'Show EvteTo Elbelix Client', will show main window.");

                                                                   // Marks the client as foreground before showing the
                                                                   // window; the idle-timeout logic reads IsBackground
                                                                   // to decide which dialog to show.
                                                                   serverService!.IsBackground = false;
                                                                   OnClientShow();
                                                                }
                                                             });
         }
      }

      /// <summary>
      /// Exit asks for confirmation only when the current server has meaningful sessions. With no
      /// current server, the null-conditional makes the comparison false, so shutdown is published
      /// at once.
      /// </summary>
      public DelegateCommand ExitCommand
      {
         get
         {
            return exitCommand ??= new DelegateCommand(() =>
                                                       {
                                                          logger.For().Info("The user clicked 'Exit', will exit the client.");

                                                          var server = serverService!.Current;
                                                          if (server?.MeaningfulSessions.Any() == true)
                                                          {
                                                             // Fire-and-forget async method; shutdown is
                                                             // published from inside it, and only after the user
                                                             // confirms.
                                                             OnClientExitRequestAsync();
                                                          }
                                                          else
                                                          {
                                                             eventAggregator!.GetEvent<ShutdownEvent>().Publish(true);
                                                          }
                                                       });
         }
      }

      /// <summary>
      /// Settings open in one of two ways: inside the main window through the server settings
      /// service when the window may be shown, or as a separate dialog window when it may not.
      /// </summary>
      public DelegateCommand SettingsCommand
      {
         get
         {
            return settingsCommand ??= new DelegateCommand(() =>
                                                           {
                                                              // Checked again at execution time, because the menu
                                                              // entry may have been enabled before the active view
                                                              // changed.
                                                              if (CanShowSettings == false)
                                                              {
                                                                 logger.For().Debug("The user clicked 'Settings', but can't show settings.");
                                                                 return;
                                                              }

                                                              // Under a DesktopName policy or in Ws1 mode this is
                                                              // false, and the separate-window branch below is
                                                              // taken instead.
                                                              if (CanShowMainWindow)
                                                              {
                                                                 // Close settings dialog if it's opened.
                                                                 if (settingsDialog?.IsWindow == true)
                                                                 {
                                                                    settingsDialog.Close();
                                                                 }

                                                                 serverService!.IsBackground = false;
                                                                 // Clearing ContentDialog hides any open modal
                                                                 // dialog, so it does not cover the settings page
                                                                 // shown next.
                                                                 ContentDialog = null;
                                                                 // The window is shown and brought forward before
                                                                 // navigating, so the settings page appears in a
                                                                 // visible window.
                                                                 OnClientShow();

                                                                 // Opens the client settings page for the current
                                                                 // server inside the main window.
                                                                 serverSettingsViewService.NavigateToPage(serverService.Current,
                                                                                                          SettingType.ClientSettings);
                                                              }
                                                              else
                                                              {
                                                                 // In this case, main window is closed to SystemTrayIcon.
                                                                 if (settingsDialog?.IsWindow == true)
                                                                 {
                                                                    // An already open settings window is brought forward
                                                                    // rather than duplicated.
                                                                    settingsDialog.Activate();
                                                                 }
                                                                 else
                                                                 {
                                                                    // The returned window is kept in settingsDialog so
                                                                    // the next click can find it through IsWindow.
                                                                    settingsDialog = serverSettingsViewService.ShowDialog(serverService.Current,
                                                                                                                          SettingType.ClientSettings);
                                                                 }
                                                              }
                                                           });
         }
      }
      #endregion

      #region Constructor and Initialize
      /// <summary>
      /// Stores the services, replacing a null logger with NullLogger.Instance, then registers
      /// every event handler. All subscriptions use ThreadOption.UIThread, so handlers may touch
      /// WPF objects even when the event is published from a worker thread.
      /// </summary>
      public MainUIControllerService(IRegionManager regionManager,
                                     IEventAggregator eventAggregator,
                                     ILogger logger,
                                     IAutoUpdateService autoUpdateService,
                                     IL10nAccessor l10nAccessor,
                                     IGroupPolicies groupPolicies,
                                     IContentDialogService contentDialogService,
                                     IStringLocalizer localizer,
                                     INotificationService notificationService,
                                     IServerService serverService,
                                     IPreference preference,
                                     IParametricLauncher parametricLauncher,
                                     IClientService clientService,
                                     IJumpListService jumpListService,
                                     IApplicationAccessor applicationAccessor,
                                     IServerSettingsViewService serverSettingsViewService,
                                     IHotKeyService hotKeyService,
                                     IApplicationResources applicationResources)
      {
         this.regionManager = regionManager;
         this.eventAggregator = eventAggregator;
         this.logger = logger ?? NullLogger.Instance;
         this.autoUpdateService = autoUpdateService;
         this.l10nAccessor = l10nAccessor;
         this.groupPolicies = groupPolicies;
         this.contentDialogService = contentDialogService;
         this.localizer = localizer;
         this.notificationService = notificationService;
         this.serverService = serverService;
         this.preference = preference;
         this.parametricLauncher = parametricLauncher;
         this.clientService = clientService;
         this.jumpListService = jumpListService;
         this.applicationAccessor = applicationAccessor;
         this.serverSettingsViewService = serverSettingsViewService;
         this.hotKeyService = hotKeyService;
         this.applicationResources = applicationResources;

         // Written to the field directly, bypassing the private setter: true only when no
         // DesktopName policy is set.
         canShowMainWindow = string.IsNullOrEmpty(groupPolicies.DesktopName);

         eventAggregator.GetEvent<ClientQuitEvent>().Subscribe(OnClientQuit, ThreadOption.UIThread);
         eventAggregator.GetEvent<ClientShowEvent>().Subscribe(OnClientShow, ThreadOption.UIThread);
         eventAggregator.GetEvent<ClientHideEvent>().Subscribe(OnClientHide, ThreadOption.UIThread);
         eventAggregator.GetEvent<CheckForAutoUpdateEvent>().Subscribe(OnCheckForUpdates, ThreadOption.UIThread);
         // ServerConnectingEvent has two subscribers here: this one makes the window visible, and
         // a later one navigates to ConnectingView.
         eventAggregator.GetEvent<ServerConnectingEvent>().Subscribe((server) => MainWindow?.Show(), ThreadOption.UIThread);
         // The handlers from here down that show dialogs are async void; the publisher does not
         // wait for the user's answer.
         eventAggregator.GetEvent<IdleTimeoutWarningEvent>().Subscribe(OnIdleTimeoutWarningAsync, ThreadOption.UIThread);
         eventAggregator.GetEvent<IdleTimeoutEvent>().Subscribe(OnIdleTimeoutAsync, ThreadOption.UIThread);
         eventAggregator.GetEvent<BrokerTimeoutEvent>().Subscribe(OnBrokerSessionTimeoutAsync, ThreadOption.UIThread);
         eventAggregator.GetEvent<ShortcutsInstallConfirmEvent>().Subscribe(OnShortcutsInstallConfirmAsync, ThreadOption.UIThread);
         eventAggregator.GetEvent<EntitlementNotFoundEvent>().Subscribe(OnEntitlementNotFoundError, ThreadOption.UIThread);
         eventAggregator.GetEvent<SmartCardRemovedEvent>().Subscribe(OnSmartCardRemovedAsync, ThreadOption.UIThread);
         eventAggregator.GetEvent<ServerDisconnectRequestEvent>().Subscribe(OnServerDisconnectRequest, ThreadOption.UIThread);
         eventAggregator.GetEvent<NewVersionAvailableEvent>().Subscribe(OnNewVersionAvailable, ThreadOption.UIThread);
         eventAggregator.GetEvent<NewVersionDownloadedEvent>().Subscribe(OnNewVersionDownloaded, ThreadOption.UIThread);
         eventAggregator.GetEvent<LogoffDesktopRequestEvent>().Subscribe(OnLogoffDesktop, ThreadOption.UIThread);
         eventAggregator.GetEvent<ResetDesktopRequestEvent>().Subscribe(OnResetDesktop, ThreadOption.UIThread);
         eventAggregator.GetEvent<RestartDesktopRequestEvent>().Subscribe(OnRestartDesktop, ThreadOption.UIThread);
         eventAggregator.GetEvent<ShowErrorDialogEvent>().Subscribe(OnShowErrorDialogAsync, ThreadOption.UIThread);
         eventAggregator.GetEvent<SwitchProtocolEvent>().Subscribe(OnSwitchProtocol, ThreadOption.UIThread);
         eventAggregator.GetEvent<ClientVersionWarningEvent>().Subscribe(OnClientVersionWarning, ThreadOption.UIThread);

         // Create scope navigation methods.
         eventAggregator.GetEvent<ServerConnectingEvent>().Subscribe((server) =>
                                                                     {
                                                                        // Each navigation handler passes its payload under a
                                                                        // fixed key, such as "server", "args" or "screen",
                                                                        // which the target view reads from
                                                                        // NavigationParameters.
                                                                        var target = @"ConnectingView";
                                                                        var parameters = new NavigationParameters
                                                                                         {
                                                                                            { "server", server }
                                                                                         };
                                                                        NavigateTo(target, parameters);
                                                                     }, ThreadOption.UIThread);
         eventAggregator.GetEvent<ServerConnetionFailedEvent>().Subscribe((args) =>
                                                                          {
                                                                             var target = @"ConnectFailedView";
                                                                             var parameters = new NavigationParameters
                                                                                              {
                                                                                                 { "args", args }
                                                                                              };
                                                                             NavigateTo(target, parameters);
                                                                          }, ThreadOption.UIThread);
         // The target view is whatever the authentication screen reports as its Name, so that name
         // has to match a view registered for the region.
         eventAggregator.GetEvent<ServerAuthenticateEvent>().Subscribe((screen) =>
                                                                       {
                                                                          var target = screen.Name;
                                                                          var parameters = new NavigationParameters
                                                                                           {
                                                                                              { "screen", screen }
                                                                                           };
                                                                          NavigateTo(target, parameters);
                                                                       }, ThreadOption.UIThread);
         eventAggregator.GetEvent<ServerAuthenticationFailedEvent>().Subscribe((args) =>
                                                                               {
                                                                                  // The failure arguments are split into separate
                                                                                  // "server" and "error" entries instead of being
                                                                                  // passed whole.
                                                                                  var target = @"AuthenticationFailedView";
                                                                                  var parameters = new NavigationParameters
                                                                                                   {
                                                                                                      { "server", args.Server },
                                                                                                      { "error", args.Error }
                                                                                                   };
                                                                                  NavigateTo(target, parameters);
                                                                               }, ThreadOption.UIThread);
         // Entitlement loading goes through a named method because it must skip navigation while
         // settings are open.
         eventAggregator.GetEvent<EntitlementLoadedEvent>().Subscribe(OnEntitlementLoaded, ThreadOption.UIThread);
         // The server payload is ignored; LoggingOutView receives no parameters.
         eventAggregator.GetEvent<ServerLoggingOutEvent>().Subscribe((server) => NavigateTo(@"LoggingOutView"), ThreadOption.UIThread);
         eventAggregator.GetEvent<ServerAuthenticatingEvent>().Subscribe((args) =>
                                                                         {
                                                                            var target = @"AuthenticatingView";
                                                                            var parameters = new NavigationParameters
                                                                                             {
                                                                                                { "server", args.Server },
                                                                                                { "endpoint", args.AuthenticationEndpoint }
                                                                                             };
                                                                            NavigateTo(target, parameters);
                                                                         }, ThreadOption.UIThread);
         // After logout the region returns to the server list, again without parameters.
         eventAggregator.GetEvent<ServerLoggedOutEvent>().Subscribe((server) => NavigateTo(@"ServersView"), ThreadOption.UIThread);
         eventAggregator.GetEvent<SessionLaunchingEvent>().Subscribe((args) =>
                                                                     {
                                                                        // The launching entitlement is passed under the key
                                                                        // "launchItem", next to the server.
                                                                        var target = @"LaunchingView";
                                                                        var parameters = new NavigationParameters
                                                                                         {
                                                                                            { "server", args.Server },
                                                                                            { "launchItem", args.Entitlement }
                                                                                         };
                                                                        NavigateTo(target, parameters);
                                                                     }, ThreadOption.UIThread);
         eventAggregator.GetEvent<LaunchFailedEvent>().Subscribe((args) =>
                                                                 {
                                                                    var target = @"LaunchFailedView";
                                                                    var parameters = new NavigationParameters
                                                                                     {
                                                                                        { "message", args.ErrorMessage },
                                                                                        { "server", args.Server }
                                                                                     };
                                                                    NavigateTo(target, parameters);
                                                                 }, ThreadOption.UIThread);
         eventAggregator.GetEvent<NotInComplianceErrorEvent>().Subscribe((args) =>
                                                                 {
                                                                    var target = @"NotInComplianceErrorView";
                                                                    var parameters = new NavigationParameters
                                                                    {
                                                                       { "message", args.ErrorMessage },
                                                                       { "server", args.Server }
                                                                    };
                                                                    NavigateTo(target, parameters);
                                                                 }, ThreadOption.UIThread);
         eventAggregator.GetEvent<ServerCertificateErrorEvent>().Subscribe((args) =>
                                                                           {
                                                                              var target = @"CertificateErrorView";
                                                                              var parameters = new NavigationParameters
                                                                                               {
                                                                                                  { "args", args }
                                                                                               };
                                                                              NavigateTo(target, parameters);
                                                                           }, ThreadOption.UIThread);
         // A cancelled re-authentication and a cancelled launch both return the user to the
         // entitlement list of the same server.
         eventAggregator.GetEvent<ServerReAuthCanceledEvent>().Subscribe((server) =>
                                                                         {
                                                                            var target = @"EntitlementsView";
                                                                            var parameters = new NavigationParameters
                                                                                             {
                                                                                                { "server", server }
                                                                                             };
                                                                            NavigateTo(target, parameters);
                                                                         }, ThreadOption.UIThread);

         eventAggregator.GetEvent<EntitlementLaunchCancelledEvent>().Subscribe((server) =>
                                                                               {
                                                                                  var target = @"EntitlementsView";
                                                                                  var parameters = new NavigationParameters
                                                                                                   {
                                                                                                      { "server", server }
                                                                                                   };
                                                                                  NavigateTo(target, parameters);
                                                                               }, ThreadOption.UIThread);
         eventAggregator.GetEvent<NewServerAddingEvent>().Subscribe(() => NavigateTo(@"NewServerView"), ThreadOption.UIThread);
         eventAggregator.GetEvent<NewServerCancelledEvent>().Subscribe(() => NavigateTo(@"ServersView"), ThreadOption.UIThread);
         // The parameters built by the publisher are forwarded unchanged to ServerSettingsView.
         eventAggregator.GetEvent<ServerSettingsNavigationEvent>().Subscribe((parameters) => NavigateTo(@"ServerSettingsView", parameters), ThreadOption.UIThread);
         eventAggregator.GetEvent<AboutViewNavigationEvent>().Subscribe(() => NavigateTo(@"AboutView"), ThreadOption.UIThread);
         // A Ws1-mode launch blocks the main window, and a non-Ws1 launch allows it again, subject
         // to the DesktopName guard in the setter.
         eventAggregator.GetEvent<ServerLaunchedInWs1ModeEvent>().Subscribe((isWs1Mode) => CanShowMainWindow = !isWs1Mode, ThreadOption.UIThread);
         eventAggregator.GetEvent<ClientSettingsNavigationEvent>().Subscribe(() => NavigateTo(@"ClientSettingsView"), ThreadOption.UIThread);
         eventAggregator.GetEvent<ShowEntitlementsEvent>().Subscribe((server) =>
                                                                     {
                                                                        var target = @"EntitlementsView";
                                                                        var parameters = new NavigationParameters
                                                                                         {
                                                                                            { "server", server }
                                                                                         };
                                                                        NavigateTo(target, parameters);
                                                                     },
                                                                     ThreadOption.UIThread);
         // A refresh does not pull the user out of ServerSettingsView; from any other view it
         // switches to RefreshingView.
         eventAggregator.GetEvent<EntitlementRefreshEvent>().Subscribe((_) =>
                                                                       {
                                                                          if (!IsCurrentView<ServerSettingsView>())
                                                                          {
                                                                             NavigateTo(@"RefreshingView");
                                                                          }
                                                                       }, ThreadOption.UIThread);
         // Unlocking reuses AuthenticatingView but passes only the server, without the "endpoint"
         // entry that ServerAuthenticatingEvent supplies.
         eventAggregator.GetEvent<ServerUnlockingEvent>().Subscribe((server) =>
                                                                    {
                                                                       var target = @"AuthenticatingView";
                                                                       var parameters = new NavigationParameters
                                                                                        {
                                                                                           { "server", server }
                                                                                        };
                                                                       NavigateTo(target, parameters);
                                                                    },
                                                                    ThreadOption.UIThread);
         // Lets other components close the current tracked dialog by clearing the property, which
         // hides it.
         eventAggregator.GetEvent<DismissContentDialogEvent>().Subscribe(() => ContentDialog = null, ThreadOption.UIThread);
      }
      #endregion

      #region private helper methods
      /// <summary>
      /// The region is looked up by name on every access, not cached, so it reflects the region
      /// manager's current registration.
      /// </summary>
      public IRegion Region
      {
         get => regionManager.Regions["MainWindowRegion"];
      }

      /// <summary>
      /// Logs whether the window is visible at the time of the request, then asks the region to
      /// navigate; parameters may be null for views that need none.
      /// </summary>
      public void NavigateTo(string target, NavigationParameters parameters = null)
      {
         logger.LogDebug("Navigating to {View}, main window is {Visible}", target, MainWindow?.IsVisible == true ? "visible" : "hidden");
         Region.RequestNavigate(target, parameters);
      }

      /// <summary>
      /// Keeps at most one update window. It is owned by the main window only once that window is
      /// loaded; before that it has no owner and the system picks where it appears.
      /// </summary>
      private void CreateAndShowAutoUpdateView()
      {
         if (autoUpdateView == null)
         {
            // AutoUpdateView should show dialog on current screen system will choose
            autoUpdateView = new AutoUpdateView {
               Owner = MainWindow.IsLoaded ? MainWindow : null
            };

            // Clearing the field on close lets OnCheckForUpdates and OnNewVersionAvailable open a
            // fresh window later.
            autoUpdateView.Closed += (s, e) => autoUpdateView = null;
         }

         if (autoUpdateView != null)
         {
            // ShowActivated makes the window take focus when shown; Show is non-modal, so the
            // caller continues immediately.
            autoUpdateView.ShowActivated = true;
            autoUpdateView.Show();
         }
      }

      /// <summary>
      /// Tears the client down in order: unregister the hot key while the window handle is still
      /// valid, announce the quit, stop the update service, close the update and main windows, then
      /// shut the WPF application down.
      /// </summary>
      private void OnClientQuit()
      {
         hotKeyService.UnregisterGrabDesktopHotKey(MainWindow.Handle());
         eventAggregator.GetEvent<ProcessIdentityQuitEvent>().Publish();

         // The update service is stopped unless the policy is explicitly false; an unset policy
         // counts as allowed, the same test Load uses before Init.
         if (groupPolicies.AutoUpdateAllowed != false)
         {
            autoUpdateService.Exit();
         }

         autoUpdateView?.Close();

         // The main window may already be gone, for example when quit follows its closing;
         // IsWindow guards against closing it twice.
         if (MainWindow?.IsWindow() == true)
         {
            MainWindow.Close();
         }

         Application.Current.Shutdown();
      }

      /// <summary>
      /// Handles ClientShowEvent and is called by the tray commands. A destroyed window cannot be
      /// shown again, so the method just logs and returns in that case.
      /// </summary>
      private void OnClientShow()
      {
         if (MainWindow?.IsWindow() != true)
         {
            logger.For().Debug("The main window has been closed. Can't show it again.");
            return;
         }

         logger.For().Debug("The client is requested to show main window.");
         if (!MainWindow.IsVisible)
         {
            // Show alone leaves a minimized window minimized, so restore and bring-to-front
            // follow.
            MainWindow.Show();
         }

         // Restore window
         if (MainWindow.WindowState == WindowState.Minimized)
         {
            MainWindow.RestoreWindow();
         }

         // Ensure main window is on the top
         MainWindow.SetForeground();
      }

      /// <summary>
      /// Mirrors OnClientShow: returns if the window no longer exists, and hides it only while it
      /// is visible.
      /// </summary>
      private void OnClientHide()
      {
         if (MainWindow?.IsWindow() != true)
         {
            logger.For().Debug("The main window has been closed. Can't hide it again.");
            return;
         }

         logger.For().Debug("The client is requested to hide main window.");
         if (MainWindow?.IsVisible == true)
         {
            MainWindow.Hide();
         }
      }

      /// <summary>
      /// Performs no work and reports success; the real start-up happens in Load.
      /// </summary>
      public bool Initialize()
      {
         return true;
      }

      /// <summary>
      /// Returns false only when the client service fails to initialize, after quitting the client;
      /// otherwise it completes every step and returns true.
      /// </summary>
      public bool Load()
      {
         // The handle is handed over before clientService.Initialize so the client service already
         // has it while initializing.
         if (MainWindow != null)
         {
            clientService.MainWindowHandle = MainWindow.Handle();
         }

         if (!clientService.Initialize())
         {
            OnClientQuit();
            return false;
         }

         // Same rule as OnClientQuit: Init runs unless the policy is explicitly false, using the
         // current UI language and the policy's update URL.
         if (groupPolicies.AutoUpdateAllowed != false)
         {
            autoUpdateService?.Init(l10nAccessor.LanguageName, groupPolicies.AutoUpdateURL);
         }

         // A startup check runs when the service's automatic-check flag is true.
         if (autoUpdateService.AutoCheckForUpdate == true)
         {
            autoUpdateService.CheckForUpdates();
         }

         // The server service starts before the tray icon and hot key are set up, and before any
         // auto-connect request below.
         serverService.Startup();

         // SetUpAsync is not awaited; Load carries on while the jump list is built.
         jumpListService.SetUpAsync();
         SystemTrayIcon = notificationService.ShowIcon(this);

         // The grab-desktop hot key is bound to the main window handle and released again in
         // OnClientQuit.
         hotKeyService.RegisterGrabDesktopHotKey(MainWindow.Handle());

         // Auto-connect happens only on a plain launch; launches from a URI or the command line
         // skip this block entirely.
         if (!parametricLauncher.IsFromURI && !parametricLauncher.IsFromCLI)
         {
            // group policy DefaultServerURL overwrites UserPreferenceFile
            var serverUri = groupPolicies.ServerURL.BuildHttpsUri();
            // If the policy ServerURL yields a URI, AutoConnectServer is never read. Otherwise the
            // assignment inside the else-if condition stores the preference, and when both are
            // missing serverUri stays null and no connection is requested.
            if (serverUri != null)
            {
               logger.For().Debug("Forced to connect to server '{ServerURL}' by policy setting.", groupPolicies.ServerURL);
            }
            else if ((serverUri = preference.AutoConnectServer) != null)
            {
               logger.For().Debug("Connect to user configured auto connect server '{AutoConnectServer}'.", preference.AutoConnectServer);
            }

            if (serverUri != null)
            {
               // The URI is turned into a server object by Resolve before the connect request; the
               // second argument is passed as null.
               serverService.RequestConnect(serverService.Resolve(serverUri), null);
            }
         }

         return true;
      }

      /// <summary>
      /// Assigns through ContentDialog so any dialog already up is hidden, and so
      /// DismissContentDialogEvent can close this one too. Only Yes leads to shutdown; No or a
      /// dismissed dialog leaves the client running.
      /// </summary>
      private async void OnClientExitRequestAsync()
      {
         ContentDialog = contentDialogService.CreateReadableContentDialog(Resources.ExitApplicationConfirm_Title,
                                                                          Resources.ExitApplicationConfirm_Text);
         ContentDialog.PrimaryButtonText = Resources.YES_Text;
         ContentDialog.CloseButtonText = Resources.NO_Text;
         ContentDialog.DefaultButton = ContentDialogButton.Primary;

         // call ConfigureAwait(true) to run at UI thread
         var result = await contentDialogService.ShowAsync(ContentDialog, MainWindow, false, true).ConfigureAwait(true);
         // Primary is the Yes button configured above, which is also the default button.
         if (result == ContentDialogResult.Primary)
         {
            eventAggregator.GetEvent<ShutdownEvent>().Publish(true);
         }
      }

      /// <summary>
      /// A manual check. It does nothing while the update window is already open, and starts a new
      /// check only when automatic checking is on and no new version is known yet.
      /// </summary>
      private void OnCheckForUpdates()
      {
         if (autoUpdateView == null)
         {
            CreateAndShowAutoUpdateView();
            if (autoUpdateService.AutoCheckForUpdate == true && autoUpdateService.NewVersion == null)
            {
               autoUpdateService.CheckForUpdates();
            }
         }
      }

      /// <summary>
      /// Shared helper for the handlers below. Assigning through ContentDialog hides any previous
      /// dialog first; the result is awaited on the UI thread, and showInTaskbar defaults to true.
      /// </summary>
      private async Task<ContentDialogResult> ShowContentDialogAsync(ContentDialog contentDialog, bool showInTaskbar = true)
      {
         ContentDialog = contentDialog;

         // call ConfigureAwait(true) to run at UI thread
         return await contentDialogService.ShowAsync(ContentDialog, MainWindow, false, showInTaskbar).ConfigureAwait(true);
      }

      /// <summary>
      /// Shows the idle warning and starts a timer that closes it one second before the idle
      /// timeout. For example, a prompt time of 30 seconds gives (30 - 1) * 1000 = 29000 ms.
      /// </summary>
      private async void OnIdleTimeoutWarningAsync(IdleTimeoutWarningEventArgs args)
      {
         int milliseconds = (args.PromptTimeBeforeIdleTimeout - 1) * 1000;       // Convert from sec to ms.
         // Captured on the UI thread because the timer runs inside Task.Run; Post sends the close
         // back to that thread, where ContentDialog may be touched.
         var synchronizationContext = SynchronizationContext.Current;            // To pass back to UI thread.

         var contentDialog = new IdleTimeoutWarningView();
         _ = Task.Run(async () =>
                      {
                         await Task.Delay(milliseconds).ConfigureAwait(true);
                         synchronizationContext.Post(o =>
                                                     {
                                                        // The warning is cleared only if it is still the
                                                        // tracked dialog. If something else, such as the
                                                        // idle-timeout dialog, replaced it in the meantime,
                                                        // the timer leaves that newer dialog alone.
                                                        if (ContentDialog == contentDialog)
                                                        {
                                                           ContentDialog = null;
                                                        }
                                                     }, null);
                      });

         await ShowContentDialogAsync(contentDialog).ConfigureAwait(true);
      }

      /// <summary>
      /// Picks one of three outcomes. A non-reconnectable disconnected dialog appears when reauth
      /// is unavailable, or when SAML authentication meets a background client with a desktop
      /// session. No dialog appears when the client is in the background and the current server
      /// reports no desktop session. Otherwise the reconnect dialog is shown.
      /// </summary>
      private async void OnIdleTimeoutAsync(IServer server)
      {
         // Fallback for early return.
         server.GetStuffBackConfirmed = false;

         // Client doesn't support multiple login type yet which means reauth view may not able to reauth.
         // Client will go back to logout view if IdleTimeoutCommand failed.
         // Then event is handled by MainUIControllerService
         if (server?.IsReauthAvailable != true || (server.IsSamlAuthenticated && serverService.IsBackground && serverService.Current?.HasDesktopSession == true))
         {
            logger.For().Debug("Pop up session disconnected dialog as current login type doesn't support reauth.");
            // The dialog method is async void and not awaited, so this handler returns while the
            // dialog is still open.
            ShowIdleTimedOutDialogAsync(server, false);
            return;
         }

         // We don't need to show the session disconnected popup when user in background and no session
         // available to reconnect because client will quite directly when this event received.
         if (serverService.IsBackground)
         {
            // The test is for an explicit false; with no current server the comparison is not
            // false, and the reconnect dialog is shown.
            if (serverService.Current?.HasDesktopSession == false)
            {
               logger.For().Debug("Don't pop up idle timeout dialog as client will quit immediately");
               return;
            }
         }

         ShowIdleTimedOutDialogAsync(server, true);
      }

      /// <summary>
      /// Blocks the main window while in Ws1 mode or while a meaningful forever session runs, then
      /// waits for the user to close the timeout dialog. After that it logs the server out, unless
      /// a forever session is still running.
      /// </summary>
      private async void OnBrokerSessionTimeoutAsync(IServer server)
      {
         // We got a broker timeout event, Broker logout progress will run trigger after
         // agent.Disconnect() finished when we just switch system user
         // Prohibit views to active, otherwise AuthenticatingView will change to LogoffView
         // for "Switch User" scenario.
         CanShowMainWindow = !(server.IsWs1Mode || server.HasMeaningfulForeverSession);

         var contentDialog = new BrokerSessionTimeoutView {
            DataContext = new BrokerSessionTimeoutViewModel(server.HasMeaningfulForeverSession)
         };

         // call ConfigureAwait(true) to run at UI thread
         await ShowContentDialogAsync(contentDialog).ConfigureAwait(true);

         // Prohibit LoggedOutView if Forever Meaningful Session is running
         if (!server.HasMeaningfulForeverSession)
         {
            // Navigation to LoggedOutView happens before the server service is told the server
            // logged out.
            NavigateTo(@"LoggedOutView");
            serverService.LoggedOut(server);
         }
         else
         {
            logger.For().Debug("Don't log off from server as client has meaningful forever session running.");
         }
      }

      /// <summary>
      /// A None result, which a hidden or replaced dialog can produce, records no decision; Primary
      /// counts as accepting the shortcuts and any other button as declining.
      /// </summary>
      private async void OnShortcutsInstallConfirmAsync(IServer server)
      {
         // call ConfigureAwait(true) to run at UI thread
         var dialogResult = await ShowContentDialogAsync(new ShortcutInstallConfirmView()).ConfigureAwait(true);
         if (dialogResult != ContentDialogResult.None)
         {
            server.UserConfirmedShortcutsInstall(dialogResult == ContentDialogResult.Primary);
         }
      }

      /// <summary>
      /// The server is disconnected with false before the notice is shown, so the dialog only
      /// informs and does not wait for a choice.
      /// </summary>
      private async void OnSmartCardRemovedAsync(IServer server)
      {
         /**
          * Bug 2803732 - 8.0: After reconnect back from CCT dialog, client shows popup on mstsc,
          * can not switch mstsc to Elbelix.
          * Disconnect without logoff.
          */
         server.Disconnect(false);

         // call ConfigureAwait(true) to run at UI thread
         await ShowContentDialogAsync(new SmartCardRemovalView()).ConfigureAwait(true);
      }

      /// <summary>
      /// Pops the update window only when all checks pass: pop-ups enabled, new version not the
      /// skipped one, new version newer than this build, and not a URI or command-line launch. With
      /// no NewVersion, the first comparison yields null, which counts as not equal to 0, and the
      /// second yields null, which is not greater than 0, so nothing is shown.
      /// </summary>
      private void OnNewVersionAvailable(INewVersionInfo version)
      {
         if (autoUpdateService.AutoUpdateMessagePopUp == true)
         {
            if (autoUpdateService.NewVersion?.CompareTo(preference.SkippedVersion) != 0)
            {
               // The build string is normalized before comparing: "8.0.0(12345)" becomes
               // "8.0.0-12345".
               if (autoUpdateService.NewVersion?.CompareTo(this.clientService.ProductBuild.Replace("(", "-").Replace(")", "")) > 0)
               {
                  // Client doesn't pop up message during boot up process as other dialogs need user acknowledgment at that stage.
                  if (!(parametricLauncher.IsFromCLI || parametricLauncher.IsFromURI))
                  {
                     CreateAndShowAutoUpdateView();
                  }
               }
            }
         }
      }

      /// <summary>
      /// Closes the download window first so it does not sit behind the confirmation. Only Primary
      /// installs the update and then shuts the server service down with true.
      /// </summary>
      private async void OnNewVersionDownloaded()
      {
         autoUpdateView?.Close();

         // call ConfigureAwait(true) to run at UI thread
         var dialogResult = await ShowContentDialogAsync(new AutoUpdateConfirmView()).ConfigureAwait(true);
         if (dialogResult == ContentDialogResult.Primary)
         {
            autoUpdateService.Install();
            serverService.Shutdown(true);
         }
      }

      /// <summary>
      /// Logoff, reset and restart share one pattern: a localized confirmation shown without a
      /// taskbar entry, then the action on the server for the requested entitlement, but only for
      /// Primary.
      /// </summary>
      private async void OnLogoffDesktop(LogoffDesktopRequestEventArgs args)
      {
         var contentDialog = contentDialogService.CreateReadableContentDialog(localizer.GetString("LogoffDesktopConfirm.Title"),
                                                                              localizer.GetString("LogoffDesktopConfirm.Text"));
         // The cast converts the localized result to the plain string the button text property
         // expects.
         contentDialog.PrimaryButtonText = (string)localizer.GetString("OK.Text");
         contentDialog.CloseButtonText = (string)localizer.GetString("Cancel.Text");
         contentDialog.DefaultButton = ContentDialogButton.Primary;

         // call ConfigureAwait(true) to run at UI thread
         var result = await ShowContentDialogAsync(contentDialog, false).ConfigureAwait(true);
         if (result == ContentDialogResult.Primary)
         {
            args.Server.LogoffDesktop(args.EntitlementId);
         }
      }

      private async void OnResetDesktop(ResetDesktopRequestEventArgs args)
      {
         // Unlike the logoff dialog, the confirm text is used as the title and the description as
         // the body.
         var contentDialog = contentDialogService.CreateReadableContentDialog(localizer.GetString("ResetDesktopConfirm.Text"),
                                                                              localizer.GetString("ResetDesktopDescription.Text"));
         contentDialog.PrimaryButtonText = (string)localizer.GetString("OK.Text");
         contentDialog.CloseButtonText = (string)localizer.GetString("Cancel.Text");
         contentDialog.DefaultButton = ContentDialogButton.Primary;

         // call ConfigureAwait(true) to run at UI thread
         var result = await ShowContentDialogAsync(contentDialog, false).ConfigureAwait(true);
         if (result == ContentDialogResult.Primary)
         {
            args.Server.ResetDesktop(args.EntitlementId);
         }
      }

      private async void OnRestartDesktop(RestartDesktopRequestEventArgs args)
      {
         var contentDialog = contentDialogService.CreateReadableContentDialog(localizer.GetString("RestartDesktopConfirm.Text"),
                                                                              localizer.GetString("RestartDesktopDescription.Text"));
         contentDialog.PrimaryButtonText = (string)localizer.GetString("OK.Text");
         contentDialog.CloseButtonText = (string)localizer.GetString("Cancel.Text");
         contentDialog.DefaultButton = ContentDialogButton.Primary;

         // call ConfigureAwait(true) to run at UI thread
         var result = await ShowContentDialogAsync(contentDialog, false).ConfigureAwait(true);
         if (result == ContentDialogResult.Primary)
         {
            args.Server.RestartDesktop(args.EntitlementId);
         }
      }

      /// <summary>
      /// Maps an error type to a dialog title. BrokerError and any type without its own case fall
      /// back to the general title; for example KillSessionError gets its own title, while an
      /// unlisted type gets the general one.
      /// </summary>
      private string GetTitleOfErrorDialog(ErrorTypes errorType)
      {
         var title = string.Empty;
         switch (errorType)
         {
            case ErrorTypes.NotAuthenticatedError:
               title = Resources.NotAuthenticatedError_Title;
               break;

            case ErrorTypes.NotEntitledError:
               title = Resources.NotEntitledError_Title;
               break;

            case ErrorTypes.KillSessionError:
               title = Resources.KillSessionError_Title;
               break;

            case ErrorTypes.BrokerConfigurationError:
               title = Resources.BrokerConfigurationError_Title;
               break;

            case ErrorTypes.TunnelError:
               title = Resources.TunnelError_Title;
               break;

            case ErrorTypes.BrokerWarning:
               title = Resources.BrokerWarning_Title;
               break;

            case ErrorTypes.BrokerError:
               title = Resources.GeneralError_Title;
               break;

            default:
               title = Resources.GeneralError_Title;
               break;
         }

         return title;
      }

      /// <summary>
      /// Shows the error message wrapped in a context view that is also given the group policies,
      /// and waits for OK. After that it disconnects the server for five error types;
      /// KillSessionError, BrokerWarning and any other type leave the connection up.
      /// </summary>
      private async void OnShowErrorDialogAsync(ShowErrorDialogEventArgs args)
      {
         logger.For().Error($@"MainWindowViewModel.ShowErrorDialog: {args.ErrorType}");

         var message = new ContentDialogContextView
         {
            DataContext = new ContentDialogContextViewModel(groupPolicies, args.ErrorMessage)
         };

         var contentDialog = contentDialogService.CreateReadableContentDialog(GetTitleOfErrorDialog(args.ErrorType), message);
         contentDialog.PrimaryButtonText = Resources.OK_Text;
         contentDialog.DefaultButton = ContentDialogButton.Primary;

         // call ConfigureAwait(true) to run at UI thread
         await ShowContentDialogAsync(contentDialog).ConfigureAwait(true);

         // Disconnect server if needed
         if (args.ErrorType == ErrorTypes.BrokerConfigurationError ||
             args.ErrorType == ErrorTypes.BrokerError ||
             args.ErrorType == ErrorTypes.NotAuthenticatedError ||
             args.ErrorType == ErrorTypes.NotEntitledError ||
             args.ErrorType == ErrorTypes.TunnelError)
         {
            // The null-conditional skips the disconnect when the event carries no server.
            args.Server?.Disconnect(false);
         }
      }

      /// <summary>
      /// The choice is handled inside the view model built from the entitlement, the existing
      /// protocol and the server; this method ignores the dialog result.
      /// </summary>
      private async void OnSwitchProtocol(SwitchProtocolEventArgs args)
      {
         var dialog = new SwitchProtocolView
         {
            DataContext = new SwitchProtocolViewModel(args.EntitlementId, args.ExistingProtocol, args.Server)
         };

         // call ConfigureAwait(true) to run at UI thread
         await ShowContentDialogAsync(dialog).ConfigureAwait(true);
      }

      /// <summary>
      /// Uses a tray notification instead of a content dialog, and stays silent when the warning
      /// text is null or empty.
      /// </summary>
      private void OnClientVersionWarning(ClientVersionWarningEventArgs args)
      {
         // Uses old mechanism to popup notification.
         if (!string.IsNullOrEmpty(args.Warning))
         {
            notificationService.SendNotification(args.Title, args.Warning);
         }
      }

      /// <summary>
      /// Logs and shows the not-found message, then tells the server service the action was
      /// cancelled once the dialog closes, whichever way it was closed.
      /// </summary>
      private async void OnEntitlementNotFoundError()
      {
         logger.For().Error(@"MainWindowViewModel.OnEntitlementNotFoundError: " + Resources.LaunchItemNotFound_Text);

         var contentDialog
            = contentDialogService.CreateReadableContentDialog(Resources.ItemNotFound_Title,
                                                               new ContentDialogContextView
                                                               {
                                                                  DataContext = new ContentDialogContextViewModel(groupPolicies,
                                                                                                                  Resources.LaunchItemNotFound_Text)
                                                               });
         contentDialog.PrimaryButtonText = Resources.OK_Text;
         contentDialog.DefaultButton = ContentDialogButton.Primary;

         // call ConfigureAwait(true) to run at UI thread
         await ShowContentDialogAsync(contentDialog).ConfigureAwait(true);

         serverService.Cancelled();
      }

      /// <summary>
      /// The dialog's view model receives the server and the FullyLogout flag. Here only the
      /// Secondary button matters: it cancels pending server actions, and other results do nothing
      /// further in this method.
      /// </summary>
      private async void OnServerDisconnectRequest(ServerDisconnectRequestEventArgs args)
      {
         var contentDialog = new ServerLogOffConfirmView{
            DataContext = new ServerLogOffConfirmViewModel(args.Server, localizer)
            {
               FullyLogout = args.FullyLogout
            }
         };

         // Cancel connecting if Click Cancel button.
         var dialogResult = await ShowContentDialogAsync(contentDialog).ConfigureAwait(true);
         if (dialogResult == ContentDialogResult.Secondary)
         {
            serverService.CancelPendingActions();
         }
      }

      /// <summary>
      /// Same guard as the refresh handler: loading entitlements never replaces an open
      /// ServerSettingsView.
      /// </summary>
      private void OnEntitlementLoaded(IServer server)
      {
         // show EntitlementsView only, never interrupt if navigating in ServerSettingsView
         if (!IsCurrentView<ServerSettingsView>())
         {
            var target = @"EntitlementsView";
            var parameters = new NavigationParameters
                             {
                                { "server", server }
                             };
            NavigateTo(target, parameters);
         }
      }

      /// <summary>
      /// Compares exact types, so a subclass of T does not match; an empty region yields null and
      /// the method returns false.
      /// </summary>
      private bool IsCurrentView<T>()
      {
         return Region.ActiveViews.FirstOrDefault()?.GetType() == typeof(T);
      }

      /// <summary>
      /// Picks the disconnected dialog when reconnect is impossible and the reconnect dialog
      /// otherwise. While it is open, unlocking a server or logging out hides it through temporary
      /// subscriptions, which are removed when the dialog starts closing.
      /// </summary>
      private async void ShowIdleTimedOutDialogAsync(IServer server, bool canReconnect)
      {
         ContentDialog contentDialog = null;
         if (!canReconnect)
         {
            contentDialog = new ApplicationSessionsDisconnectedView();
         }
         else
         {
            contentDialog = new ReconnectConfirmView
            {
               DataContext = new ReconnectConfirmViewModel(server)
            };
         }

         // The subscriptions are made before the dialog is shown, so an unlock or logout that
         // happens while it is up closes it.
         var subscriptionTokens = new System.Collections.Generic.List<SubscriptionToken>
         {
            // Close idle timeout dialog when user chooses another session to be disconnected
            eventAggregator.GetEvent<ServerUnlockingEvent>().Subscribe(_ =>
                                                                       {
                                                                          // Captured in the closure, so each subscription
                                                                          // hides this particular dialog even if ContentDialog
                                                                          // has moved on to another one.
                                                                          contentDialog?.Hide();
                                                                       },
                                                                       ThreadOption.UIThread),
            // Close idle timeout dialog if user explicitly logging off from idle timeout server.
            eventAggregator.GetEvent<ServerLoggingOutEvent>().Subscribe(_ =>
                                                                        {
                                                                           contentDialog?.Hide();
                                                                        }, ThreadOption.UIThread)
         };

         // The title is chosen only for the log line; the same canReconnect flag decided which
         // view was built above.
         contentDialog.Closing += (s, e) =>
                                  {
                                     logger.For().Debug(@"{dialogTitle} is closing.",
                                                        canReconnect
                                                           ? Resources.ReconnectConfirm_Title
                                                           : Resources.ApplicationSessionsDisconnected_Title);
                                     // Disposing a Prism SubscriptionToken unsubscribes its
                                     // handler, so repeated idle timeouts do not pile up handlers
                                     // on these two events.
                                     subscriptionTokens.ForEach(token => token.Dispose());
                                  };

         // Shown through the shared helper, so a dialog already open is hidden first and this one
         // becomes the tracked ContentDialog.
         await ShowContentDialogAsync(contentDialog).ConfigureAwait(true);
      }
      #endregion
   }
}
