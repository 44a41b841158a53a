/*
 * Drives the client's kiosk-mode UI by reacting to client, server and session events from Prism's
 * event aggregator, with every handler delivered on the UI thread. The constructor subscribes all
 * handlers and keeps their tokens. Handlers show or hide the main window, navigate the main region
 * to connecting and launching views, auto-login, and launch the server's first desktop
 * entitlement. Failures and ends of session go through OnErrorHandler, which sets the process exit
 * code, stores the message and dialog title, and shuts the server service down. OnClientQuit runs
 * on ClientQuitEvent: it drops the subscriptions and then either shows the stored error for a
 * fixed time before shutting down, or shuts down at once. Initialize expects MainWindow to be
 * assigned first.
 */
using Microsoft.Extensions.Logging;

using ModernWpf.Controls;

using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Unity;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.SdkExtensions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.Views;
using EvteTo.Elbelix.Extensions.MVVM;

namespace EvteTo.Elbelix.Client.UI.Services
{
   public class KioskControllerService : BindableBase, IUIControllerService
   {
      private readonly IEventAggregator       eventAggregator;
      private readonly ILogger                logger;
      private readonly IServerService         serverService;
      private readonly IClientService         clientService;
      private readonly IRegionManager         regionManager;
      private readonly IContentDialogService  contentDialogService;
      private readonly IGroupPolicies         groupPolicies;

      /// <summary>
      /// How long OnClientQuit keeps the error dialog open before it closes the window and shuts
      /// down the application, whether or not the user has pressed OK.
      /// </summary>
      private readonly int                    errorDialogKeepTime = 2000;              // Milliseconds.
      /// <summary>
      /// OnErrorHandler overwrites this on every call, so only the most recent error is shown. A
      /// dialog appears only when both this and contentDialogTitle are non-empty.
      /// </summary>
      private string                          errorMsg = string.Empty;                 // Set error message to show during shutdown.
      private string                          contentDialogTitle = string.Empty;       // Set title of content dialog to show during shutdown. If empty, no content dialog will be shown.
      private ContentDialog                   contentDialog;                           // Current content dialog, should be only one at a time.
      /// <summary>
      /// Disposed and cleared in OnClientQuit, so no handler runs while the application shuts down.
      /// </summary>
      private List<SubscriptionToken>         subscriptionTokens = new List<SubscriptionToken>();

      ///<inheritdoc/>
      public Window MainWindow { get; set; }
      ///<inheritdoc/>
      public FrameworkElement SystemTrayIcon { get; }
      ///<inheritdoc/>
      public IRegion Region { get { return regionManager.Regions["MainWindowRegion"]; } }
      ///<inheritdoc/>
      public ContentDialog ContentDialog
      {
         get { return contentDialog; }
         set
         {
            // Hides the dialog being replaced before storing the new one, which keeps at most one
            // tracked dialog visible.
            contentDialog?.Hide();
            contentDialog = value;
         }
      }

      ///<inheritdoc/>
      public void NavigateTo(string target, NavigationParameters parameters = null)
      {
         logger.LogDebug("Navigating to {View}", target);
         // Navigates inside "MainWindowRegion". Parameters may be null for views that need no
         // input.
         Region.RequestNavigate(target, parameters);
      }

      public KioskControllerService(IContentDialogService contentDialogService, 
                                    IClientService clientService, 
                                    IEventAggregator eventAggregator,
                                    IGroupPolicies groupPolicies,
                                    ILogger<KioskControllerService> logger,
                                    IServerService serverService,
                                    IRegionManager regionManager)
      {
         this.contentDialogService = contentDialogService;
         this.clientService = clientService;
         this.eventAggregator = eventAggregator;
         this.groupPolicies = groupPolicies;
         this.logger = logger;
         this.serverService = serverService;
         this.regionManager = regionManager;

         // Passed as Prism's keepSubscriberReferenceAlive argument, so the aggregator holds strong
         // references to these handlers, lambdas included, until their tokens are disposed.
         bool keepSubscriberOnUIThread = true;

         subscriptionTokens.Add(eventAggregator.GetEvent<ClientQuitEvent>().Subscribe(OnClientQuit, ThreadOption.UIThread, keepSubscriberOnUIThread));
         subscriptionTokens.Add(eventAggregator.GetEvent<ServerAuthenticateEvent>().Subscribe(OnAuthenticationRequired, ThreadOption.UIThread, keepSubscriberOnUIThread));
         subscriptionTokens.Add(eventAggregator.GetEvent<ServerAuthenticationFailedEvent>().Subscribe((args) =>
         {
            logger.For().Error("Failed to login '{ServerUri}' due to '{Error}' from event ServerAuthenticationFailedEvent", args.Server.Uri, args.Error);
            OnErrorHandler(ExitCode.SERVER_AUTHENTICATION_FAILED, args.Error, Resources.AuthenticationFailed_Text);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));
         subscriptionTokens.Add(eventAggregator.GetEvent<ServerConnetionFailedEvent>().Subscribe((args) =>
         {
            logger.For().Error("Failed to login '{ServerUri}' due to '{Error}' from event ServerConnetionFailedEvent", args.Server.Uri, args.Error);
            OnErrorHandler(ExitCode.SERVER_CONNECTION_FAILED, args.Error, Resources.ConnectionFailed_Text);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));
         subscriptionTokens.Add(eventAggregator.GetEvent<ServerCertificateErrorEvent>().Subscribe(OnServerCertificateError, ThreadOption.UIThread, keepSubscriberOnUIThread));
         // A connection attempt brings the window back into view and shows the connecting view
         // with the server as a navigation parameter.
         subscriptionTokens.Add(eventAggregator.GetEvent<ServerConnectingEvent>().Subscribe((server) =>
         {
            MainWindow?.Show();

            const string viewName = "KioskConnectingView";
            var parameters = new NavigationParameters();
            parameters.Add("server", server);

            NavigateTo(viewName, parameters);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<SessionLaunchingEvent>().Subscribe((args) =>
         {  
            const string viewName = "KioskLaunchingView";
            var parameters = new NavigationParameters();
            parameters.Add("server", args.Server);
            parameters.Add("launchItem", args.Entitlement);

            NavigateTo(viewName, parameters);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         // Once a session is connected, the kiosk window gets out of the way. It stays hidden
         // until a later event shows it again.
         subscriptionTokens.Add(eventAggregator.GetEvent<SessionConnectedEvent>().Subscribe((session) =>
         {
            MainWindow?.Hide();
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<EntitlementLoadedEvent>().Subscribe(OnEntitlementLoaded, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<LaunchFailedEvent>().Subscribe((args) =>
         {
            logger.For().Error("Client quits due to launch failed for '{Error}'.", args.ErrorMessage);
            // Passes false so the server service shuts down without forcing a disconnect from the
            // server.
            OnErrorHandler(ExitCode.SESSION_LAUNCH_ERROR, args.ErrorMessage, Resources.LaunchFailed_Text, false);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<SessionDisconnectedEvent>().Subscribe((args) =>
         {
            logger.For().Info("Client quits due to session '{SessionId}' was disconnected.", args.Session.Id);
            // A disconnect that carries an error is reported as a sign-out timeout. A clean
            // disconnect quits with NO_EXIT and an empty message and title, so OnClientQuit shows
            // no dialog.
            if (!string.IsNullOrEmpty(args.Error))
            {
               OnErrorHandler(ExitCode.SESSION_SIGNOUT_TIMEOUT_ERROR, args.Error, Resources.BrokerSessionTimedout_Title, false);
            }
            else
            {
               OnErrorHandler(ExitCode.NO_EXIT, String.Empty, String.Empty, false);
            }
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<SwitchProtocolEvent>().Subscribe(OnSwitchProtocol, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<EntitlementLaunchCancelledEvent>().Subscribe((server) =>
         {
            logger.For().Info("Client quits due to entitlement launching is cancelled.");
            OnErrorHandler(ExitCode.NO_EXIT, String.Empty, String.Empty, false);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<BrokerTimeoutEvent>().Subscribe((server) =>
         {
            // A broker timeout quits the client only when no meaningful forever session is
            // running. Otherwise it is only logged.
            if (!server.HasMeaningfulForeverSession)
            {
               logger.For().Info("Client quits due to broker session timed out.");
               OnErrorHandler(ExitCode.SESSION_SIGNOUT_TIMEOUT_ERROR, Resources.BrokerSessionTimedout_Text, Resources.BrokerSessionTimedout_Title);
            }
            else
            {
               logger.For().Debug("Don't quit client as there is meaningful forever session running.");
            }
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerLoggedOutEvent>().Subscribe(server =>
         {
            // A null server is ignored. A real logout quits with no dialog and forces a
            // disconnect.
            if (server != null)
            {
               OnErrorHandler(ExitCode.NO_EXIT, string.Empty, string.Empty, true);
            }
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ShowTunnelErrorEvent>().Subscribe(args =>
         {
            logger.For().Error("{Error}", args.ErrorMessage);
            // The event's numeric error code is cast directly to ExitCode and so becomes the
            // process exit code.
            OnErrorHandler((ExitCode)args.ErrorCode, args.ErrorMessage, Resources.TunnelError_Title);
         }, ThreadOption.UIThread, keepSubscriberOnUIThread));
      }

      ///<inheritdoc/>
      public bool Initialize()
      {
         // Hands the window handle to the client service and makes the window borderless with the
         // modern window style turned off. This is skipped if MainWindow has not been assigned
         // yet.
         if (MainWindow != null)
         {
            clientService.MainWindowHandle = MainWindow.Handle();
            ModernWpf.Controls.Primitives.WindowHelper.SetUseModernWindowStyle(MainWindow, false);
            MainWindow.WindowStyle = WindowStyle.None;
         }

         // On failure, OnClientQuit closes the window and shuts down, and false is returned. The
         // server service is never started in that case.
         if (!clientService.Initialize())
         {
            // Failed to initialize user profile folder. Client may crash due to some services can't be created
            OnClientQuit();
            return false;
         }

         serverService.Startup();

         return true;
      }

      ///<inheritdoc/>
      public bool Load()
      {
         // Has no work to do and always reports success.
         return true;
      }

      private async Task<ContentDialogResult> ShowContentDialogAsync(ContentDialog contentDialog, bool showInTaskbar = true)
      {
         // Going through the property hides any dialog that is already shown.
         ContentDialog = contentDialog;
         // ConfigureAwait(true) resumes on the captured UI context after the dialog closes.
         return await contentDialogService.ShowAsync(ContentDialog, MainWindow, false, showInTaskbar).ConfigureAwait(true);
      }

      private void OnClientQuit()
      {
         logger.For().Debug("Dispose all subscription tokens because client will quit.");
         // Disposing the tokens first stops further events from reaching OnErrorHandler and
         // overwriting the stored message while shutdown runs.
         foreach (var token in subscriptionTokens)
         {
            token.Dispose();
         }

         subscriptionTokens.Clear();

         if (!string.IsNullOrEmpty(errorMsg) && !string.IsNullOrEmpty(contentDialogTitle))
         {
            // Show queued error dialog, then stop the app after a short delay.
            var context = SynchronizationContext.Current;
            // Wraps the stored error message, together with the group policies, in a view model
            // for the dialog body.
            var errorView = new ContentDialogContextView
            {
               DataContext = new ContentDialogContextViewModel(groupPolicies, errorMsg)
            };

            var contentDialog = contentDialogService.CreateReadableContentDialog(contentDialogTitle, errorView);
            contentDialog.PrimaryButtonText = Resources.OK_Text;
            contentDialog.DefaultButton = ContentDialogButton.Primary;

            // Share the UI thread so the task will be executed after the callback invoked.
            ShowContentDialogAsync(contentDialog).ConfigureAwait(true);

            // The dialog is shown without being awaited. A thread-pool task waits
            // errorDialogKeepTime, for example 2000 ms, and then posts the close and shutdown back
            // through the captured context so the window and application are touched on the UI
            // thread.
            Task.Run(async () =>
            {
               await Task.Delay(errorDialogKeepTime).ConfigureAwait(true);

               context.Post((o) =>
               {
                  MainWindow?.Close();
                  System.Windows.Application.Current.Shutdown();
               }, null);

            });
         }
         else
         {
            // With no stored error, the window closes and the application shuts down at once.
            MainWindow?.Close();
            System.Windows.Application.Current.Shutdown();
         }
      }

      private void OnAuthenticationRequired(IAuthenticationScreen screen)
      {
         // These authentication names are passed to AutoLogin as exclusions, along with the group
         // policies.
         var excludedAuthNames = new List<string>
         {
            "AnonymousAuth",
            "SmartCardAuth",
            "SmartCardReAuth"
         };

         var res = screen.AutoLogin(groupPolicies, out string errorMsg, excludedAuthNames, true);
         // On failure, the message that AutoLogin wrote to its out parameter becomes the error
         // shown on exit.
         if (!res)
         {
            logger.For().Error("{Error}", errorMsg);
            OnErrorHandler(ExitCode.SERVER_AUTHENTICATION_FAILED, errorMsg, Resources.AuthenticationFailed_Text);
         }
      }

      private void OnServerCertificateError(ServerCertificateErrorEventArgs args)
      {
         // Only trust failures and name mismatches are tolerated: they are logged as warnings and
         // the connection continues. Any other certificate error ends the client with
         // SERVER_CERTIFICATE_ERROR.
         if (args.PeerCertificateErrorCode == PeerCertificateErrorCode.SSL_SERVER_CERTIFICATE_TRUST_FAILURE ||
             args.PeerCertificateErrorCode == PeerCertificateErrorCode.SSL_SERVER_CERTIFICATE_NAME_INVALID)
         {
            logger.For().Warn("Self-signed certificate detected in '{ServerURL}'.", args.Url);
            // If the event carries no server, nothing proceeds and no error is raised either.
            args.Server?.ProceedToConnection(args.SecondaryConnection);
         }
         else
         {
            logger.For().Error("Failed to connect to '{ServerURL}' for error '{Error}'", args.Url, args.Error);
            OnErrorHandler(ExitCode.SERVER_CERTIFICATE_ERROR, args.Error, Resources.CertificateError_Text);
         }
      }

      private void OnErrorHandler(ExitCode exitCode, string error, string title, bool forceDisconnectFromServer = true)
      {
         // Hides the window, sets the process exit code, and stores the message and title for
         // OnClientQuit before asking the server service to shut down. By default the shutdown
         // forces a disconnect.
         MainWindow?.Hide();

         System.Environment.ExitCode = (int)exitCode;
         errorMsg = error;
         contentDialogTitle = title;
         serverService.Shutdown(forceDisconnectFromServer);
      }

      private void OnEntitlementLoaded(IServer server)
      {
         // Kiosk mode launches the first desktop among the server's entitlements. If there is
         // none, it quits with LAUNCH_ITEM_NOT_FOUND.
         var desktop = server.GetEntitlements().FirstOrDefault(e => e.IsDesktop);
         if (desktop == null)
         {
            OnErrorHandler(ExitCode.LAUNCH_ITEM_NOT_FOUND, Resources.EntitlementNotFound_Text, Resources.NotEntitledError_Title);
            return;
         }
         // Requests the launch with the server's parametric preference and passes null as the
         // first argument.
         serverService.RequestEntitlementAction(null, new EntitlementLaunchRequest(serverService)
         { 
            Entitlement = desktop.Id, LaunchingType = LaunchingType.LaunchingWithParametricPrefence, ParametricPreference = server.ParametricPreference
         });
      }

      private async void OnSwitchProtocol(SwitchProtocolEventArgs args)
      {
         // The protocol-switch view goes straight to the dialog service, not through
         // ShowContentDialogAsync, so the ContentDialog property is neither updated nor hidden.
         var view = new SwitchProtocolView
         {
            DataContext = new SwitchProtocolViewModel(args.EntitlementId, args.ExistingProtocol, args.Server)
         };

         await contentDialogService.ShowAsync(view, MainWindow, false, false).ConfigureAwait(true);
      }
   }
}
