/*
 * Implements IApplication for tests that need an application but no WPF host. The process id and
 * the data directory come from the constructor, and both data directories point at that one
 * directory. Loggers discard all output, and the policies and preference are passed through as
 * given, null when left out. Startup, Run, Shutdown and SetParametricLaunchedByAPI throw
 * NotSupportedException, so a test that reaches them fails.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The application is a WPF host: this fake gives a process id, a directory, loggers, the
    /// settings, and a UI thread that runs actions inline.
    /// </summary>
    public class FakeApp(int processId, string dir, IGroupPolicies policies = null, IPreference preference = null) : IApplication
    {
        /// <summary>
        /// No WPF Application, window or icon exists, so each of these is null.
        /// </summary>
        public Application Current => null;
        public Window MainWindow => null;
        public ImageSource Icon => null;
        /// <summary>
        /// Tests that start several instances give each fake its own id, since pipe names embed it.
        /// </summary>
        public int ProcessId => processId;
        public ILogger GetLogger(string name) => NullLogger.Instance;
        public ILogger GetLogger<T>() => NullLogger.Instance;
        public LogLevel MinimumLevel { get; set; }
        public string LogFile => null;
        public string LanguageName => null;
        public string UserModelId => null;
        public ParametricType ParametricType => default;
        public bool IsLaunchMinimized => false;
        public bool InstallShortcutsThenQuit => false;
        public bool Unattended => false;
        public bool NonInteractive => false;
        /// <summary>
        /// Both directories are the same one, so every file a test makes lies under a single
        /// directory that it can delete.
        /// </summary>
        public string AppDataDir => dir;
        public string LocalAppDataDir => dir;
        public IGroupPolicies Policies => policies;
        public IPreference Preference => preference;
        public bool Startup(string[] args) => throw new NotSupportedException();
        public bool Run(string[] args = null) => throw new NotSupportedException();
        public void Shutdown(ExitCode? code = null) => throw new NotSupportedException();
        /// <summary>
        /// Runs the action inline before returning, even when runAsync is true, so callers see its
        /// effects at once.
        /// </summary>
        public void RunOnUIThread(Action action, bool runAsync = false) => action();
        public void SetParametricLaunchedByAPI(bool launchedByAPI) => throw new NotSupportedException();
    }
}
