/*
 * Hosts the program as a Prism WPF application and hands its real work to a MainApplication
 * instance. The static constructor turns on profile-guided startup optimization, with its profile
 * kept under the common application data folder. The instance constructor hooks
 * unhandled-exception handlers, initializes OLE and COM security, and creates MainApplication.
 * Prism then calls OnInitialized, which runs Startup with the command-line arguments and shuts
 * down if Startup returns false. OnExit logs the exit code and copies it into the process exit
 * code.
 */
using Microsoft.Win32;
using Prism.Ioc;
using Prism.Services.Dialogs;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows;
using Windows.Win32;
using Windows.Win32.System.Com;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Views;

namespace EvteTo.Elbelix.Client.UI;

public partial class App : Prism.Unity.PrismApplication
{
   private MainApplication app;

   static App()
   {
      ProfileOptimization.SetProfileRoot(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
      ProfileOptimization.StartProfile("evteto-view.profile");
   }

   public unsafe App()
   {
      // Each handler passes a label string in the sender position, and OnUnhandledException
      // formats that label into the reported message.
      AppDomain.CurrentDomain.UnhandledException += (s, e) => OnUnhandledException("UnhandledException: ", e.ExceptionObject as Exception);
      Current.DispatcherUnhandledException += (s, e) => OnUnhandledException("DispatcherUnhandledException: ", e.Exception);

      var hr = PInvoke.OleInitialize(null);
      // CoInitializeSecurity runs only when OleInitialize returns S_OK (0); any other result, such
      // as S_FALSE when COM is already initialized on this thread, skips it.
      if (hr.Value == 0)
      {
         // Passing -1 lets COM choose the authentication services; the impersonation level is set
         // to delegate.
         PInvoke.CoInitializeSecurity(null, -1, null, null, RPC_C_AUTHN_LEVEL.RPC_C_AUTHN_LEVEL_DEFAULT, RPC_C_IMP_LEVEL.RPC_C_IMP_LEVEL_DELEGATE, null, EOLE_AUTHENTICATION_CAPABILITIES.EOAC_NONE, null);
      }

      app = new MainApplication();
   }

   protected override void InitializeModules() { }

   protected override void OnInitialized()
   {
      // The range [1..] drops element 0, which is the executable path, so Startup receives only
      // the user's arguments.
      if (!app.Startup(Environment.GetCommandLineArgs()[1..]))
      {
         app.Shutdown();
      }
   }

   protected override void OnExit(ExitEventArgs e)
   {
      app.OnExit();
      // A missing exit code becomes 0.
      var exitCode = app.AppExitCode.GetValueOrDefault();
      app.GetLogger<App>().For().Info("The application exited with code: {ExitCode}", exitCode);
      Environment.ExitCode = (int)exitCode;
      base.OnExit(e);
   }

   private void OnUnhandledException(object sender, Exception e)
   {
      // The handlers are hooked before app is assigned, so an exception thrown during OLE setup
      // arrives while app is still null; the null-conditional call ignores it.
      app?.OnUnhandledException($"{sender}", e);
   }

   protected override Window CreateShell() => MainWindow;

   protected override void RegisterTypes(IContainerRegistry containerRegistry)
   {
      // Prism's dialogs (About, server settings) are hosted in this window.
      containerRegistry.Register<IDialogWindow, ControlDialog>();
   }
}
