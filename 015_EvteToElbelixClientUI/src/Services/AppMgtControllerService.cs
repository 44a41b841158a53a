/*
 * Runs the client without views of its own: it subscribes to client and server events on the UI
 * thread, answers authentication, certificate and shortcut prompts automatically, and shuts the
 * server service down on login errors. Initialize passes the main window handle to the client
 * service, initializes that service and then starts the server service; if initialization fails,
 * the application quits. Completed shortcut installation and completed app association
 * registration each set a flag, and whichever finishes second shuts the server down. Subscription
 * tokens are kept so that quitting can unsubscribe every handler before it closes the window and
 * ends the application.
 */
using System.Collections.Generic;
using System.Windows;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Extensions.MVVM;
using System.Windows.Controls;
using System;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.Infra;
using System.Security.Principal;
using EvteTo.Elbelix.Client.SdkExtensions;
using Prism.Events;
using Prism.Regions;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.NativeMethods;
using EvteTo.Elbelix.Client.UI.Views;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Controls.Notification;

namespace EvteTo.Elbelix.Client.UI.Services
{
   class AppMgtControllerService : IUIControllerService
   {
      private readonly IEventAggregator eventAggregator;
      private readonly ILogger logger;
      private readonly IServerService serverService;
      private readonly IClientService clientService;
      private IGroupPolicies groupPolicies;
      /// <summary>
      /// Each flag is set only by a successful completion event and is never reset, so shutdown
      /// happens once both have been true at the same time.
      /// </summary>
      private bool isShortcutsInstallDone = false;
      private bool isAppAssociationRegisterDone = false;

      /// <summary>
      /// Assigned by the main window view model when its window attaches. If it is still null at
      /// Initialize, no window handle is passed on.
      /// </summary>
      public Window MainWindow { get; set; }

      /// <summary>
      /// Has no setter or initializer here, so it stays null, and the view model's tray-icon host
      /// receives no child from this service.
      /// </summary>
      public FrameworkElement SystemTrayIcon { get; }

      #region Subscription Tokens

      /// <summary>
      /// Holds every subscription made in the constructor so that OnClientQuit can dispose all of
      /// them.
      /// </summary>
      private List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

      #endregion

      public AppMgtControllerService(
         IEventAggregator eventAggregator,
         ILogger logger,
         IClientService clientService,
         IServerService serverService,
         IGroupPolicies groupPolicies)
      {
         this.eventAggregator = eventAggregator;
         this.logger = logger;
         this.clientService = clientService;
         this.serverService = serverService;
         this.groupPolicies = groupPolicies;

         // ThreadOption.UIThread dispatches each handler onto the UI thread, which the window and
         // Application calls in the handlers require.
         subscriptionTokens.Add(eventAggregator.GetEvent<ClientQuitEvent>()
            .Subscribe(OnClientQuit, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerAuthenticateEvent>()
            .Subscribe(OnAuthenticationRequired, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerAuthenticationFailedEvent>()
            .Subscribe(
               (ServerAuthenticationFailedEventArgs args) =>
            {
               // Builds a message from the server URI and the error, then passes it to
               // OnErrorHandler, which logs the message and shuts the server service down.
               var error = $"Failed to login {args.Server.Uri}" +
                  $": event 'ServerAuthenticationFailedEvent', error '{args.Error}'.";

               OnErrorHandler(error);
            }, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerConnetionFailedEvent>()
            .Subscribe(
               (ConnectionFailedEventArgs args) =>
               {
                  var error = $"Failed to login {args.Server.Uri}" +
                     $": event 'ServerConnetionFailedEvent', error '{args.Error}'.";

                  OnErrorHandler(error);
               }, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerGeneralErrorEvent>()
            .Subscribe(
               (ServerGeneralErrorEventArgs args) =>
               {
                  var error = $"Failed to login {args.Server.Uri}" +
                     $": event 'ServerConnetionFailedEvent', error '{args.Error}'.";

                  OnErrorHandler(error);
               }, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerCertificateErrorEvent>()
            .Subscribe(OnServerCertificateError, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerConnectingEvent>()
            .Subscribe(server =>
            {
               // Clears EnforcedLaunchEnabled on each server object as it begins connecting.
               server.EnforcedLaunchEnabled = false;
            }, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ShortcutsInstallConfirmEvent>()
            .Subscribe(server =>
            {
               // Accept the dialog which appears before installing shortcuts.
               server.UserConfirmedShortcutsInstall(true);
            }, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ServerLoggedOutEvent>()
            .Subscribe(server =>
            {
               // A logout event without a server is ignored. A logout from any server shuts the
               // server service down.
               if (server != null)
               {
                  serverService.Shutdown(true);
               }
            }, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<ShortcutsUpdatedEvent>()
            .Subscribe(OnShortcutsInstallDone, ThreadOption.UIThread));

         subscriptionTokens.Add(eventAggregator.GetEvent<AppAssociationUpdatedEvent>()
            .Subscribe(OnAppAssociationRegisterDone, ThreadOption.UIThread));
      }

      #region Public Methods

      /// <summary>
      /// Order matters: the window handle must reach the client service before its Initialize runs,
      /// and the server service is started only after that initialization succeeds.
      /// </summary>
      public bool Initialize()
      {
         if (MainWindow != null)
         {
            clientService.MainWindowHandle = MainWindow.Handle();
         }

         if (!clientService.Initialize())
         {
            // On failure the application is quit, and false is returned so the view model skips
            // its tray-icon step.
            OnClientQuit();
            return false;
         }

         serverService.Startup();
         return true;
      }

      public bool Load()
      {
         // Always succeeds, so the view model always continues to its tray-icon placement after
         // loading.
         return true;
      }

      /// <summary>
      /// Does nothing, so the view model's navigation to the splash view has no effect with this
      /// service.
      /// </summary>
      public void NavigateTo(string target, NavigationParameters parameters = null)
      {

      }

      #endregion

      #region Private Methods

      private void OnClientQuit()
      {
         // Disposing a token removes its handler. Clearing the list afterwards means a repeated
         // quit disposes nothing twice.
         foreach (var token in subscriptionTokens)
         {
            token.Dispose();
         }
         subscriptionTokens.Clear();

         MainWindow?.Close();
         // Ends the application after the window close has been requested. MainWindow can be null
         // if no window was ever attached.
         Application.Current.Shutdown();
      }

      private void OnAuthenticationRequired(IAuthenticationScreen screen)
      {
         // AutoLogin is told to skip the "AnonymousAuth" scenario. When it returns false, its
         // error message goes through OnErrorHandler.
         var scenariosToSkip = new List<string> { "AnonymousAuth" };

         if (!screen.AutoLogin(groupPolicies, out string error, scenariosToSkip))
         {
            OnErrorHandler(error);
         }
      }

      private void OnServerCertificateError(ServerCertificateErrorEventArgs args)
      {
         // Self-signed and root self-signed certificates are accepted with a warning, and the
         // connection continues using the event's SecondaryConnection value. Any other certificate
         // error is logged and the server service is shut down.
         if (args.PeerCertificateErrorCode == PeerCertificateErrorCode.SelfSigned ||
             args.PeerCertificateErrorCode == PeerCertificateErrorCode.RootSelfSigned)
         {
            logger.LogWarning($"Self-signed certificate detected in '{args.Url}'.");
            // If the event carries no server, nothing proceeds and no shutdown is issued.
            args.Server?.ProceedToConnection(args.SecondaryConnection);
         }
         else
         {
            logger.LogError($"Failed to connect to '{args.Url}' for error '{args.Error}'");
            serverService.Shutdown(true);
         }
      }

      private void OnShortcutsInstallDone(ShortcutsUpdatedEventArgs args)
      {
         // An event reporting that shortcuts are not installed leaves the flag unchanged.
         if (!args.IsInstalled)
         {
            return;
         }
         isShortcutsInstallDone = true;

         // The two completion events can arrive in either order. For example, if association
         // registration finishes first, its flag is already set when shortcut installation
         // completes, and this branch then triggers the shutdown.
         if (isAppAssociationRegisterDone)
         {
            logger.LogDebug("The operation InstallShortcutsThenQuit is done, quits client now.");
            serverService.Shutdown(true);
         }
      }

      private void OnAppAssociationRegisterDone(AppAssociationUpdatedEventArgs args)
      {
         if (!args.IsRegistered)
         {
            return;
         }
         isAppAssociationRegisterDone = true;

         // Mirrors OnShortcutsInstallDone, so whichever completion event arrives last performs the
         // shutdown.
         if (isShortcutsInstallDone)
         {
            logger.LogDebug("The operation InstallShortcutsThenQuit is done, quits client now.");
            serverService.Shutdown(true);
         }
      }

      /// <summary>
      /// Shared by every error path: it logs the message, then shuts the server service down.
      /// </summary>
      private void OnErrorHandler(string error)
      {
         logger.LogError(error);
         serverService.Shutdown(true);
      }

      #endregion
   }
}
