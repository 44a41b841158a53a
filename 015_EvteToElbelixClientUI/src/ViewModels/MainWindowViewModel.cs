/*
 * Backs the main window. An attachable behavior hands the window to the UI controller service and
 * hooks its Closing event. When the window-initialized event fires, the view model initializes the
 * controller and puts its tray icon into a Border host. The loading command navigates to a splash
 * view and posts the loaded step to run later on the UI thread; that step logs rendering details,
 * loads the controller and fills the tray host if it is still empty. Closing the window only hides
 * it and asks the server service to shut down; if the service declines, interception is restored
 * and a background-running notice may be shown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Extensions.MVVM;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   class MainWindowViewModel : BindableBase
   {
      #region Private Fields
      private readonly IClientService clientService;
      private readonly IServerService serverService;
      private readonly IUIControllerService uiControllerService;
      private readonly IEventAggregator eventAggregator;
      private readonly IGroupPolicies groupPolicies;
      private readonly IParametricLauncher parametricLauncher;
      private readonly INotificationService notificationService;
      private readonly ILogger logger;

      /// <summary>
      /// These three fields are created lazily on the first read of their properties and then
      /// reused.
      /// </summary>
      private DelegateCommand loadingCommand;
      private AttachableBehavior<Window> mainWindowView;
      private AttachableBehavior<Border> notifyIconHost;
      #endregion

      #region Public Properties
      public bool IsUnattended
      {
         // A missing launcher is treated as not unattended.
         get { return parametricLauncher?.IsUnattended ?? false; }
      }

      public DelegateCommand LoadingCommand
      {
         get
         {
            // The command is built once and cached by the ?? assignment.
            return loadingCommand ?? (loadingCommand = new DelegateCommand(() =>
            {
               // Show splash page when loading
               uiControllerService.NavigateTo("SplashView");

               // Show main page when loaded
               SynchronizationContext.Current.Post(state =>
               {
                  // Runs as a queued callback on the UI context captured when the command
                  // executes, so it starts only after the command handler has returned.
                  OnClientLoaded();
               }, null);
            }));
         }
      }

      /// <summary>
      /// Gets or sets a behavior to attach the MainWindow.
      /// </summary>
      public IAttachableBehavior MainWindowView
      {
         get
         {
            // Attaching passes the window to the controller service so that Initialize can hand
            // its handle on. It also hooks Closing and minimizes the window when the launcher asks
            // for it.
            return mainWindowView ?? (mainWindowView = new AttachableBehavior<Window>
            {
               AttachAction = window =>
               {
                  uiControllerService.MainWindow = window;
                  window.Closing += OnMainWindowClosing;

                  if (parametricLauncher.IsLaunchMinimized)
                  {
                     window.WindowState = WindowState.Minimized;
                  }
               }
            });
         }
      }

      public IAttachableBehavior NotifyIconHost
      {
         // An empty Border that the view attaches; the controller's tray icon is placed into it as
         // its child.
         get { return notifyIconHost ?? (notifyIconHost = new AttachableBehavior<Border>()); }
      }

      #endregion

      public MainWindowViewModel(IClientService clientService, IServerService serverService, IUIControllerService uiControllerService, IEventAggregator eventAggregator, IGroupPolicies groupPolicies, IParametricLauncher parametricLauncher, ILogger<MainWindowViewModel> logger, INotificationService notificationService)
      {
         this.serverService = serverService;
         this.clientService = clientService;
         this.uiControllerService = uiControllerService;
         this.eventAggregator = eventAggregator;
         this.groupPolicies = groupPolicies;
         this.parametricLauncher = parametricLauncher;
         this.logger = logger;
         this.notificationService = notificationService;

         // Subscribed in the constructor so the view model is already listening when the window
         // reports that it is initialized.
         eventAggregator.GetEvent<MainWindowInitializedEvent>()
            .Subscribe(OnMainWindowInitialized, ThreadOption.UIThread);
      }

      #region Event Handler

      private void OnMainWindowInitialized()
      {
         logger.For().Trace("The MainWindow has been initialized.");
         // When initialization fails, the controller has already quit the application, so the tray
         // icon is not placed.
         if (!uiControllerService.Initialize())
         {
            return;
         }

         // Assumes the Border behavior was attached before this event fires.
         var notifyIconHost = NotifyIconHost.GetAssociatedObject<Border>();
         notifyIconHost.Child = uiControllerService.SystemTrayIcon;
      }

      private void OnClientLoaded()
      {
         logger.For().Trace("The MainWindow has been loaded.");
         // The rendering tier is kept in the high-order word. For example, a Tier value of
         // 0x00020000 shifted right by 16 logs 2.
         logger.For().Debug("The rendering tier for the current thread: {RenderingTier}", RenderCapability.Tier >> 16);
         logger.For().Debug("The maximum width and height for bitmap creation of the underlying hardware device: {MaxHardwareTextureSize}", RenderCapability.MaxHardwareTextureSize);
         logger.For().Debug("The render mode preference for the current process: {ProcessRenderMode}", RenderOptions.ProcessRenderMode);

         if (!uiControllerService.Load())
         {
            return;
         }

         var notifyIconHost = NotifyIconHost.GetAssociatedObject<Border>();
         // Fills the host only if the icon exists and initialization did not already set a child,
         // so an existing child is never replaced.
         if (uiControllerService.SystemTrayIcon != null && notifyIconHost.Child == null)
         {
            notifyIconHost.Child = uiControllerService.SystemTrayIcon;
         }
      }


      private void OnMainWindowClosing(object sender, CancelEventArgs e)
      {
         // The close is always cancelled: the window is hidden rather than destroyed.
         e.Cancel = true;

         var mainWindow = MainWindowView.GetAssociatedObject<Window>();
         mainWindow.Hide();
         // Unhooked while Shutdown(false) runs, so a close issued during shutdown is not cancelled
         // again by this handler.
         mainWindow.Closing -= OnMainWindowClosing;

         // Read before Shutdown so the notice below reflects whether the client was already in the
         // background when the user closed the window.
         var isBackground = serverService.IsBackground;
         if (!serverService.Shutdown(false))
         {
            // Shutdown was declined, so the handler is rehooked and the next close is intercepted
            // again.
            mainWindow.Closing += OnMainWindowClosing;

            // A toast is shown only if the client was not already in the background and the
            // current server has an application session. The == true comparison treats a null
            // Current as false.
            if (!isBackground && serverService.Current?.MeaningfulSessions.Any(s => s.IsApplication) == true)
            {
               notificationService.SendToastNotification(
                     Resources.RunInBackground_Title,
                     Resources.RunInBackground_Text);
            }
         }
      }

      #endregion
   }
}
