/*
 * Fills the dependency container once at startup. Objects the application already holds are
 * registered as fixed instances: the application itself, policies, registry, file and environment
 * services, log configuration, resources, a localizer and the SDK client and logger. Each model
 * and application service interface is then mapped to its implementation for the container to
 * build on demand. The Preference object is built here before it is registered, so the policies
 * and logger it takes must already exist. Most mappings are singletons; the authentication
 * endpoint and the service container are transient.
 */
using System.IO;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.InterProcess;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Models.Factories;
using EvteTo.Elbelix.Client.Models.Services;
using EvteTo.Elbelix.Client.Parametric;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.UI.Services;

namespace EvteTo.Elbelix.Client.UI
{
	public partial class MainApplication
	{
		/// <summary>
		/// Combined with AppDataDir to give the preferences file path.
		/// </summary>
		private const string PreferenceFileName = "prefs.txt";

		/// <summary>
		/// Registers the application, its infrastructure and every service that the views, view
		/// models and models take, and reads the preferences file of the user's application data
		/// folder. The views are registered by the main window, the dialog window by App.
		/// </summary>
		private void RegisterTypes()
		{
			// Runs before everything else in this method.
			logConfig.RegisterTypes();

			Preference = new Preference(Path.Combine(AppDataDir, PreferenceFileName), policies, logger);

			// RegisterInstance makes every resolve return this same object; the container never
			// creates or replaces it.
			Container.RegisterInstance<IApplication>(this);
			Container.RegisterInstance<IGroupPolicyFactory>(groupPolicyFactory);
			Container.RegisterInstance<IGroupPolicies>(policies);
			Container.RegisterInstance<IPreference>(Preference);
			Container.RegisterInstance<IRegistryService>(regService);
			Container.RegisterInstance<IFileService>(fileService);
			Container.RegisterInstance<ISystemEnvironment>(systemEnvironment);
			Container.RegisterInstance<ILogConfig>(logConfig);
			Container.RegisterInstance<Client.Controls.Extensions.IApplicationResources>(AppResources);
			// Strings come from the project's Properties.Resources through its ResourceManager.
			// The base name passed here must match the full name of that resource.
			Container.RegisterInstance<IStringLocalizer>(new ResourceManagerStringLocalizer(
				Properties.Resources.ResourceManager, typeof(Properties.Resources).Assembly,
				"EvteTo.Elbelix.Client.UI.Properties.Resources", new ResourceNamesCache(), logger));

			// SDK
			Container.RegisterInstance<IElbelixClient>(ElbelixClient.Current());
			// Current() is called now, so the instance that exists at registration time is the one
			// every consumer receives.
			Container.RegisterInstance<IElbelixLogger>(ElbelixLogger.Current());

			// models
			Container.RegisterSingleton<IClientService, ClientService>();
			// RegisterSingleton creates the implementation on its first resolve and shares that
			// one instance afterwards.
			Container.RegisterSingleton<IServerService, ServerService>();
			Container.RegisterSingleton<IServerFactory, ServerFactory>();
			Container.RegisterSingleton<IAuthenticationScreenFactory, AuthenticationScreenFactory>();
			Container.RegisterSingleton<IAuthenticationEndpointFactory, AuthenticationEndpointFactory>();
			Container.RegisterSingleton<IEntitlementFactory, EntitlementFactory>();
			Container.RegisterSingleton<ISessionFactory, SessionFactory>();
			Container.RegisterSingleton<ISessionService, SessionService>();
			Container.RegisterSingleton<IInstallationFileInfoFactory, InstallationFileInfoFactory>();
			Container.RegisterSingleton<IAudioOutService, AudioOutService>();
			Container.RegisterSingleton<IRtavService, RtavService>();
			Container.RegisterSingleton<IPrinterService, PrinterService>();
			Container.RegisterSingleton<IKeyloggerBlockingService, KeyloggerBlockingService>();
			Container.RegisterSingleton<ITimerService, DispatcherTimerService>();
			Container.RegisterSingleton<IUriLauncherService, UriLauncherService>();
			Container.RegisterSingleton<IDateTimeService, SystemDateTimeService>();
			Container.RegisterSingleton<IProcessIdentity, ProcessIdentity>();
			Container.RegisterSingleton<IParametricLauncher, ParametricLauncher>();

			// application services
			Container.RegisterSingleton<IDialogServiceEx, DialogServiceEx>();
			Container.RegisterSingleton<IContentDialogService, ContentDialogService>();
			Container.RegisterSingleton<IRegionService, RegionService>();
			Container.RegisterSingleton<INotificationService, NotificationService>();
			Container.RegisterSingleton<IInfoBarService, InfoBarService>();
			Container.RegisterSingleton<IAutoUpdateService, AutoUpdateService>();
			Container.RegisterSingleton<IFileInstallationService, FileInstallationService>();
			Container.RegisterSingleton<IApplicationCommands, ApplicationCommands>();
			Container.RegisterSingleton<IAboutViewService, AboutViewService>();
			Container.RegisterSingleton<IServerSettingsViewService, ServerSettingsViewService>();
			Container.RegisterSingleton<IAuthenticationEndpointService, AuthenticationEndpointService>();
			// Register rather than RegisterSingleton: each resolve builds a new
			// AuthenticationEndpoint.
			Container.Register<IAuthenticationEndpoint, AuthenticationEndpoint>();
			Container.RegisterSingleton<IEntitlementItemService, EntitlementItemService>();
			Container.RegisterSingleton<ISessionViewFactory, SessionViewFactory>();
			// Also transient: each resolve of IServiceContainer gives a new ServiceContainer.
			Container.Register<IServiceContainer, ServiceContainer>();
			Container.RegisterSingleton<IMonitorService, MonitorService>();
			Container.RegisterSingleton<ILauncherService, LauncherService>();
			Container.RegisterSingleton<IL10nAccessor, L10nAccessor>();
			Container.RegisterSingleton<IJumpListService, JumpListService>();
			Container.RegisterSingleton<IHotKeyService, HotKeyService>();
			Container.RegisterSingleton<IImageService, ImageService>();
			Container.RegisterSingleton<IKeyboardService, KeyboardService>();
			// The last registration; anything a view or view model takes that is not registered in
			// this method must be registered elsewhere before it is resolved.
			Container.RegisterSingleton<ISupportInformation, SupportInformation>();
		}
	}
}
