using Microsoft.Extensions.Logging;
using System.Windows;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Application host contract giving UI, logging, policy and preference access and the launch
   /// flags taken from the command line.
   /// </summary>
   public interface IApplication {
      Application Current { get; }

      Window MainWindow { get; }

      ImageSource Icon { get; }

      /// <summary>
      /// the process id of current application
      /// </summary>
      int ProcessId { get; }

      ILogger GetLogger(string name);

      ILogger GetLogger<T>();

      LogLevel MinimumLevel { get; set; }

      /// <summary>
      /// The log file
      /// </summary>
      string LogFile { get; }

      string LanguageName { get; }

      string UserModelId { get; }

      ParametricType ParametricType { get; }

      bool IsLaunchMinimized { get; }

      bool InstallShortcutsThenQuit { get; }

      bool Unattended { get; }

      bool NonInteractive { get; }

      string AppDataDir { get; }

      string LocalAppDataDir { get; }

      IGroupPolicies Policies { get; }

      IPreference Preference { get; }

      bool Startup(string[] args);

      /// <summary>
      /// The args parameter defaults to null.
      /// </summary>
      bool Run(string[] args = null);

      /// <summary>
      /// Shutdowns the application with an optional exit code.
      /// </summary>
      /// <param name="code">defaults to exit code of the main window</param>
      void Shutdown(ExitCode? code = null);

      /// <summary>
      /// Executes an action in issue on the application main UI thread
      /// </summary>
      /// <param name="action">An action to be executed on the application main UI thread.</param>
      /// <param name="runAsync">
      /// true if can return before execute is complete; false if Execute is required
      /// to complete execution of the method, or if you need to operate on the application's
      /// main UI thread or from within OnStartup.
      /// </param>
      void RunOnUIThread(System.Action action, bool runAsync = false);

      /// <summary>
      /// Sets if a parametric is launched by API or not.
      /// </summary>
      void SetParametricLaunchedByAPI(bool launchedByAPI);
   }
}
