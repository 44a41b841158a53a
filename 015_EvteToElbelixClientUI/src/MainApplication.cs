/*
 * Hosts the client's application object: it builds the registry, file, environment, group-policy
 * and logging services in its constructor, then either just shows the main window (no arguments)
 * or runs full startup through Run. Run registers types, applies policy-driven login preferences,
 * parses the command line, enforces the single-instance policy, then picks an application-service
 * mode before SubscribeEvents routes aggregator events to that service on the UI thread. Startup
 * must run first because it captures the UI synchronization context that RunOnUIThread uses.
 * Shutdown, OnClosing, OnExit and OnUnhandledException form the exit path, recording an optional
 * ExitCode and tearing down the main window and the instance guard.
 */
#pragma warning disable IDE0005
using PInvoke = Windows.Win32.PInvoke;
#pragma warning restore IDE0005
using Microsoft.Extensions.Logging;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Serilog.Context;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Infra.Services;
using EvteTo.Elbelix.Client.Parametric;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.Preferences.Factories;
using EvteTo.Elbelix.Client.UI.Config;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Services;
using EvteTo.Elbelix.Client.UI.Views;
using Windows.Win32.UI.WindowsAndMessaging;
using ModernWpf.Controls;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI
{
	public partial class MainApplication : IApplication, IDisposable
	{
		/// <summary>
		/// Delay before logging policies are applied after a full run; logged as whole seconds, so
		/// 10000 ms is reported as 10.
		/// </summary>
		private const int LogPolicyDelayMS = 10000;

		private readonly LogConfig logConfig;

		private readonly ILogger logger;

		private readonly IGroupPolicyFactory groupPolicyFactory;

		/// <summary>
		/// Filled lazily from ContainerLocator.Current by the Container property, so it is only
		/// valid after the container has been created.
		/// </summary>
		private IContainerExtension container;

		private IEventAggregator eventAggregator;

		private IApplicationService appService;

		private IGroupPolicies policies;

		private IRegistryService regService;

		private ISystemEnvironment systemEnvironment;

		private IFileService fileService;

		private SynchronizationContext uiSyncContext;

		private MainWindow mainWindow;

		private ImageSource icon;

		/// <summary>
		/// Command-line value for non-interactive mode; the NonInteractive property lets a group
		/// policy override it.
		/// </summary>
		private bool nonInteractive;

		private string appDataDir, localAppDataDir;

		/// <summary>
		/// Tokens for every subscription made in SubscribeEvents, kept so a later call can dispose
		/// them before subscribing again.
		/// </summary>
		private List<SubscriptionToken> subscriptions;

		/// <summary>
		/// Single-instance guard, created on the first policy check and reused afterwards; released
		/// in Dispose.
		/// </summary>
		private ApplicationInstance appInstance;

		private ApplicationResources appResources;

		private bool disposed;

		public int ProcessId => systemEnvironment.ProcessId;

		public Application Current => Application.Current;

		public Window MainWindow => mainWindow;

		public ImageSource Icon
		{
			get
			{
				// The pack scheme is only known once WPF has registered it, so without this check
				// the Uri constructor would fail; in that case the getter returns null and tries
				// again on the next access.
				if (icon == null && UriParser.IsKnownScheme("pack"))
				{
					var decoder = BitmapDecoder.Create(new Uri("pack://application:,,,/Assets/evteto-view.ico", UriKind.RelativeOrAbsolute), BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);
					// Prefers the frame whose width equals the system small-icon width, e.g. the
					// 16-pixel frame when the metric is 16; if no frame matches, the narrowest
					// frame is used.
					int iconSize = PInvoke.GetSystemMetrics(SYSTEM_METRICS_INDEX.SM_CXSMICON);
					icon = decoder.Frames.SingleOrDefault(f => f.Width == iconSize);
					if (icon == null)
					{
						icon = decoder.Frames.OrderBy(f => f.Width).First();
					}
				}
				return icon;
			}
		}

		public IContainerExtension Container => container ?? (container = ContainerLocator.Current);

		public IGroupPolicies Policies => policies;

		public IPreference Preference { get; private set; }

		/// <summary>
		/// Created on first access and then cached, with this application passed to it.
		/// </summary>
		public EvteTo.Elbelix.Client.Controls.Extensions.IApplicationResources AppResources => appResources ?? (appResources = new ApplicationResources(this));

		public IEventAggregator EventAggregator => eventAggregator ?? (eventAggregator = Container.Resolve<IEventAggregator>());

		public ILogger GetLogger(string name)
		{
			// A null or empty name yields the shared root logger rather than a named child logger.
			if (string.IsNullOrEmpty(name))
			{
				return logConfig.Logger;
			}
			return logConfig.CreateLogger(name);
		}

		public ILogger GetLogger<T>()
		{
			// Uses the short type name, so GetLogger<MainWindow>() creates a logger named
			// "MainWindow".
			return GetLogger(typeof(T).Name);
		}

		public LogLevel MinimumLevel
		{
			get
			{
				return logConfig.MinimumLevel;
			}
			set
			{
				logConfig.MinimumLevel = value;
			}
		}

		public string LogFile
		{
			get
			{
				return logConfig.LogFile;
			}
		}

		public string LanguageName => UI.Properties.Resources.LanguageName_ISO639;

		public string UserModelId => "EvteTo.Elbelix.Client";

		private string CreateClientFolder(Environment.SpecialFolder specialFolder)
		{
			// Builds the per-user client folder under the given special folder and creates it
			// through the file service.
			string clientDir = systemEnvironment.GetFolderPath(specialFolder, "EvteTo", "EvteTo Elbelix View Client");
			try
			{
				fileService.CreateDirectory(clientDir);
				return clientDir;
			}
			catch (Exception)
			{

			}
			// Any failure to create the folder yields null; because the lazy properties below test
			// with ??, a null result makes the next access try again.
			return null;
		}

		public string AppDataDir => appDataDir ?? (appDataDir = CreateClientFolder(Environment.SpecialFolder.ApplicationData));

		public string LocalAppDataDir => localAppDataDir ?? (localAppDataDir = CreateClientFolder(Environment.SpecialFolder.LocalApplicationData));

		public ParametricType ParametricType { get; private set; }

		public bool IsLaunchMinimized { get; private set; }

		public bool InstallShortcutsThenQuit { get; private set; }

		public bool Unattended { get; private set; }

		public bool NonInteractive
		{
			get
			{
				// A group policy value, when present, wins over the command line: policy false
				// with a command-line true still yields false.
				return policies.NonInteractiveEnabled ?? nonInteractive;
			}
			private set
			{
				nonInteractive = value;
			}
		}

		public ExitCode? AppExitCode { get; private set; }

		public bool IsRunning { get; private set; }

		/// <summary>
		/// Order matters: the policy factory must exist before the policies and the log
		/// configuration, the logger before the security config that takes it, and the protection
		/// hooks are installed before the main window is created.
		/// </summary>
		public MainApplication()
		{
			regService = new RegistryService();
			fileService = new FileService();
			systemEnvironment = new SystemEnvironment();

			// preference
			groupPolicyFactory = new GroupPolicyFactory(regService);
			policies = new GroupPolicies(groupPolicyFactory);

			// log config
			logConfig = new LogConfig(groupPolicyFactory, fileService, systemEnvironment);
			logger = logConfig.CreateLogger(nameof(MainApplication));

			var security = new SecurityConfig(logger, fileService);
			security.InstallProtectionHooks();

			// The window is created eagerly so Startup can show it without running the full setup.
			mainWindow = new MainWindow(this);
		}

		private void SubscribeEvents()
		{
			// Resolved after SetApplicationMode has registered the mode-specific
			// IApplicationService, so it must not run earlier.
			appService = ContainerLocator.Container.Resolve<IApplicationService>();

			// unsubscribe previously first
			subscriptions?.ForEach(t => t.Dispose());

			// Every handler is marshalled to the UI thread; all but the general server error call
			// straight into the application service.
			subscriptions = new List<SubscriptionToken>
			{
				EventAggregator.GetEvent<ClientQuitEvent>().Subscribe(() => { appService.OnClientQuit(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ClientShowEvent>().Subscribe(() => { appService.OnClientShow(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ClientHideEvent>().Subscribe(() => { appService.OnClientHide(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<AboutViewNavigationEvent>().Subscribe(() => { appService.OnClientAbout(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ClientSettingsNavigationEvent>().Subscribe(() => { appService.OnClientSettings(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<IdleTimeoutWarningEvent>().Subscribe((args) => { appService.OnServerIdleTimeoutWarn(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<IdleTimeoutEvent>().Subscribe((args) => { appService.OnServerIdleTimeout(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<BrokerSessionTimeoutWarningEvent>().Subscribe((args) => { appService.OnServerTimeoutWarn(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<BrokerTimeoutEvent>().Subscribe((args) => { appService.OnServerTimeout(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<CodeMonitorErrorEvent>().Subscribe((e) => { appService.OnCodeMonitorError(e); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ShortcutsInstallConfirmEvent>().Subscribe((args) => { appService.OnServerShortcutsConfirm(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<EntitlementNotFoundEvent>().Subscribe(() => { appService.OnServerEntitlementNotFound(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<SmartCardRemovedEvent>().Subscribe((args) => { appService.OnSmartCardRemoved(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerDisconnectRequestEvent>().Subscribe((args) => { appService.OnServerDisconnectRequest(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<LogoffDesktopRequestEvent>().Subscribe((args) => { appService.OnServerLoggingOffDesktop(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ResetDesktopRequestEvent>().Subscribe((args) => { appService.OnServerResetingDesktop(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<RestartDesktopRequestEvent>().Subscribe((args) => { appService.OnServerRestartingDesktop(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerGeneralErrorEvent>().Subscribe((args) => { OnServerError(args); }, ThreadOption.UIThread),
				eventAggregator.GetEvent<BrokerUnsupportedVersionErrorEvent>().Subscribe(args => appService.OnUnsupportedVersionError(args), ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerGeneralWarningEvent>().Subscribe((args) => { appService.OnServerWarning(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<SwitchProtocolEvent>().Subscribe((args) => { appService.OnServerSwitchProtocol(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ClientVersionWarningEvent>().Subscribe((args) => { appService.OnServerRestrictClientVersionWarn(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerConnectingEvent>().Subscribe((args) => { appService.OnServerConnecting(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerConnectedEvent>().Subscribe((args) => { appService.OnServerConnected(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerConnetionFailedEvent>().Subscribe((args) => { appService.OnServerConnectionFailed(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerAuthenticateEvent>().Subscribe((args) => { appService.OnServerAuthenticate(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerAuthenticationFailedEvent>().Subscribe((args) => { appService.OnServerAuthenticationFailed(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<EntitlementLoadedEvent>().Subscribe((args) => { appService.OnServerLoaded(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerLoggedInEvent>().Subscribe((args) => { appService.OnServerLoggedIn(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerLoggingOutEvent>().Subscribe((args) => { appService.OnServerLoggingOut(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerAuthenticatingEvent>().Subscribe((args) => { appService.OnServerAuthenticating(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerLoggedOutEvent>().Subscribe((args) => { appService.OnServerLoggedOut(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<SessionLaunchingEvent>().Subscribe((args) => { appService.OnSessionLaunching(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<LaunchFailedEvent>().Subscribe((args) => { appService.OnSessionLaunchFailed(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<SessionConnectedEvent>().Subscribe((args) => { appService.OnSessionConnected(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<SessionDisconnectedEvent>().Subscribe((args) => { appService.OnSessionDisconnected(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<NotInComplianceErrorEvent>().Subscribe((args) => { appService.OnServerNotInComplianceError(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerCertificateErrorEvent>().Subscribe((args) => { appService.OnServerCertificateError(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerReAuthCanceledEvent>().Subscribe((args) => { appService.OnServerReAuthCanceled(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<EntitlementLaunchCancelledEvent>().Subscribe((args) => { appService.OnSessionLaunchCancelled(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<NewServerAddingEvent>().Subscribe(() => { appService.OnNewServerAdding(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<NewServerCancelledEvent>().Subscribe(() => { appService.OnNewServerCancelled(); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerSettingsNavigationEvent>().Subscribe((args) => { appService.OnServerSettings(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ShowServerHomeEvent>().Subscribe((args) => { appService.OnServerHome(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<EntitlementRefreshEvent>().Subscribe((args) => { appService.OnServerRefreshed(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<ServerUnlockingEvent>().Subscribe((args) => { appService.OnServerUnlocking(args); }, ThreadOption.UIThread),
				EventAggregator.GetEvent<NetworkValidationFailedEvent>().Subscribe((args) => { appService.OnNetworkValidationFailed(args); }, ThreadOption.UIThread),
			};
		}

		private void OnServerError(ServerGeneralErrorEventArgs args)
		{
			// Lets another component claim the error first; only when Hook reports it was not
			// handled does the application service show its default handling.
			var hooked = EventAggregator.GetEvent<ServerGeneralErrorEvent>().Hook(args);
			if (!hooked)
			{
				appService.OnServerError(args);
			}
		}

		public bool Startup(string[] args)
		{
			// ref the sync context
			uiSyncContext = SynchronizationContext.Current;

			// With no arguments only the single-instance check runs and the window is shown; Run
			// is deferred, so services and event routing are not set up yet.
			if (!args.Any())
			{
				//this is not run as a website URI launch or consumerProcessLaunch, show the main window directly
				if (!CheckSingleInstancePolicy())
				{
					return false;
				}

				logger.For().Debug("Showing main window ...");
				mainWindow.Show();

				return true;
			}
			else
			{
				//the application is launched by browser thru protocol or launched by controlling process, setup complete application
				return Run(args);
			}
		}

		public bool Run(string[] args = null)
		{
			// Makes Run idempotent: a second call returns true without registering types or
			// subscribing again.
			if (IsRunning)
			{
				return true;
			}
			logger.For().Debug("The application is started ...");

			IsRunning = true;

			// register services and infrastructures
			RegisterTypes();

			// preference
			if (Policies.LogInAsCurrentUser != null)
			{
				// Preference must already be set at this point; a policy only overrides it when it
				// has a value, and a null policy leaves the stored preference untouched.
				Preference.LoginAsCurrentUser = Policies.LogInAsCurrentUser == true;
			}

			if (Policies.AzureActiveDirectoryLogin.HasValue)
			{
				Preference.AzureActiveDirectoryLogin = Policies.AzureActiveDirectoryLogin == true;
			}

			// command line processing
			var ok = ProcessCommandLine(args) && CheckSingleInstancePolicy();

			// continue if command line processed correctly and no app instance detected
			if (ok)
			{
				// ProcessCommandLine can return true while setting an exit code when it has posted
				// an error dialog; then startup stops here and that dialog shuts the application
				// down.
				if (!AppExitCode.HasValue)
				{
					// The mode must be registered before SubscribeEvents resolves the application
					// service.
					SetApplicationMode();
					SubscribeEvents();
					appService.Startup();

					// pre-load MainWindow, then log-in/out need not to initialize again
					mainWindow.EnsureLoaded();

					//Apply the desktop eventlog and file log policy with 10 seconds delay after app logged in
					ApplyLoggingPoliciesAsync();
				}
				else
				{
					logger.For().Debug("The application will exit soon with {exitcode}", AppExitCode);
				}
			}

			// otherwise, return without proceeding further
			return ok;
		}

		/// <summary>
		/// A null code keeps any exit code recorded earlier, so a shutdown after a failed launch
		/// still reports that failure.
		/// </summary>
		public void Shutdown(ExitCode? code = null)
		{
			logger.For().Info("Shutting down the application.");

			if (code.HasValue)
			{
				AppExitCode = code.Value;
			}

			mainWindow?.Destroy();
		}

		public void OnClosing()
		{
			// Once Run has resolved an application service, closing goes through it; otherwise the
			// window is torn down directly.
			if (appService != null)
			{
				appService.Shutdown();
			}
			else
			{
				Shutdown();
			}
		}

		public void OnExit()
		{
			logger.For().Info("The application is about to exit ...");

			// The instance guard is released before the service's exit handling; the service
			// reference is then cleared.
			Dispose();
			appService?.OnExit();
			appService = null;
		}

		#region Commandline Processing

		private bool ProcessCommandLine(string[] args)
		{
			// Resolved even for empty input; with null or no arguments the method changes nothing
			// and returns true.
			var svc = Container.Resolve<IParametricLauncher>();
			// Any => careful, args could be null, bug 3054253
			if (args?.Any() == true)
			{
				var prefs = svc.Invoke(args, true);
				// A null exit code means the arguments were accepted; each flag counts only when
				// the parsed value is exactly true, so null maps to false.
				if (prefs.ExitCode == null)
				{
					ParametricType = prefs.ParametricType;
					IsLaunchMinimized = prefs.LaunchMinimized == true;
					InstallShortcutsThenQuit = prefs.InstallShortcutsThenQuit == true;
					Unattended = prefs.Unattended == true;
					NonInteractive = prefs.NonInteractive == true; // bug 3049863
				}
				else
				{
					AppExitCode = prefs.ExitCode;
					if (!string.IsNullOrEmpty(prefs.Error))
					{
						logger.For().Error(prefs.Error);
						// Posted asynchronously so this method returns first; the dialog shows the
						// error and then calls Shutdown with the exit code already recorded above.
						RunOnUIThread(async () =>
						{
							var service = Container.Resolve<IContentDialogService>();
							var dialog = service.CreateReadableContentDialog(EvteTo.Elbelix.Client.UI.Properties.Resources.ApplicationName, prefs.Error);
							dialog.PrimaryButtonText = EvteTo.Elbelix.Client.UI.Properties.Resources.OK_Text;
							dialog.DefaultButton = ContentDialogButton.Primary;
							await service.ShowAsync(dialog, MainWindow);
							Shutdown();
						}, true);
						// Returning true lets Run continue to its exit-code branch instead of
						// failing, so the dialog can still be shown.
						return true;
					}
					return false;
				}
			}
			return true;
		}

		public void RunOnUIThread(Action action, bool runAsync = false)
		{
			if (runAsync)
			{
				// Post queues the action and returns immediately; uiSyncContext is captured in
				// Startup, so that must have run before this is used.
				uiSyncContext.Post(p => action(), null);
			}
			else
			{
				// Already on the window's dispatcher thread, the action runs inline; otherwise
				// Send blocks the caller until the UI thread has run it.
				if (MainWindow?.Dispatcher?.CheckAccess() == true)
				{
					action();
				}
				else
				{
					uiSyncContext.Send(p => action(), null);
				}
			}
		}

		private void SetApplicationMode()
		{
			// Checked in a fixed priority: shortcut install, then unattended (kiosk), then
			// non-interactive, else normal; with both Unattended and NonInteractive set, the kiosk
			// service is chosen.
			if (InstallShortcutsThenQuit)
			{
				Container.RegisterSingleton<IApplicationService, AppMgtAppService>();
				logger.For().Info("The application is in app management mode.");
			}
			else if (Unattended)
			{
				Container.RegisterSingleton<IApplicationService, KioskAppService>();
				logger.For().Info("The application is in Kiosk mode.");
			}
			else if (NonInteractive)
			{
				Container.RegisterSingleton<IApplicationService, NonInteractiveAppService>();
				logger.For().Info("The application is in non interactive mode.");
			}
			else
			{
				Container.RegisterSingleton<IApplicationService, MainAppService>();
				logger.For().Info("The application is in normal mode.");
			}
		}
		#endregion

		private bool CheckSingleInstancePolicy()
		{
			appInstance = appInstance ?? new ApplicationInstance();

			// Blocks only when another instance exists and the policy is exactly true; a null
			// policy allows multiple instances.
			if (!appInstance.IsFirst && Policies.BlockMultipleInstances == true)
			{
				logger.For().Info("An existing instance is detected, client quits due to policy 'BlockMultipleInstances' is enabled.");
				if (NonInteractive || Unattended)
				{
					// An exit code is recorded only in modes without a user to inform; a URI
					// launch gets the protocol-handler code, any other launch the generic
					// another-instance code.
					AppExitCode = ParametricType == ParametricType.URI ? ExitCode.ProtocolHandlerAppAlreadyRunning : ExitCode.AnotherClientInstanceRunning;
				}

				return false;
			}
			return true;
		}

		/// <summary>
		/// async void so Run does not wait for the delay; the policies are applied about ten
		/// seconds later.
		/// </summary>
		private async void ApplyLoggingPoliciesAsync()
		{
			logger.For().Info("Scheduled a task to apply logging policy that will run in {delay} seconds.", LogPolicyDelayMS / 1000);
			// OnlyOnRanToCompletion skips applying the policies if the delay task was cancelled or
			// faulted.
			await Task.Delay(LogPolicyDelayMS).ContinueWith(delegate
		   {
			   logConfig.ApplyLoggingPolicies();
		   }, TaskContinuationOptions.OnlyOnRanToCompletion);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag turns repeated calls into no-ops, so OnExit can dispose safely
			// more than once.
			if (!disposed)
			{
				if (disposing)
				{
					appInstance?.Dispose();
					appInstance = null;
				}
				disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void SetParametricLaunchedByAPI(bool launchedByAPI)
		{
			// False leaves the type chosen by the command line unchanged; it never resets it.
			if (launchedByAPI)
			{
				ParametricType = ParametricType.API;
			}
		}

		public void OnUnhandledException(string source, Exception e)
		{
			// The exception is logged before the log file is backed up so the backup includes it;
			// shutdown then records the UnhandledException exit code.
			logger.For().Exception(e, source);
			logConfig.BackupLogFile();
			Shutdown(ExitCode.UnhandledException);
		}
	}
}
