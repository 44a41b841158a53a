/*
 * Starts parts of the client application without its WPF window. NewApplication creates a
 * MainApplication without running its constructor and fills its private fields by reflection,
 * using a FakeRegistry for policies and a temporary directory for logs and app data. It also gives
 * the application a Unity container holding the Prism services. Tests call private start-up steps
 * by name and check the registrations and exit codes that result. WithLaunchedDesktop signs in and
 * launches a desktop, with the test thread acting as UI thread, for the settings pages. Other
 * tests read compiled XAML and IL: Called lists the methods a method body calls, and Unbuildable
 * walks constructor graphs without building anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Localization;
using Microsoft.Win32;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Prism.Unity;
using Unity;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra.Services;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.Preferences.Factories;
using EvteTo.Elbelix.Client.UI;
using EvteTo.Elbelix.Client.UI.Config;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.ViewModels;
using EvteTo.Elbelix.Client.UI.ViewModels.Settings;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The client application (015) without its window: MainApplication's constructor makes the
    /// main window, which can't exist on Linux, so the host fills its fields as the constructor
    /// does (with a fake registry) and calls its own start-up steps.
    /// </summary>
    [Collection(ClientHosts.Name)]
    public class UITests : IDisposable
    {
        /// <summary>
        /// The key under which the client's machine policies are set in the fake registry.
        /// </summary>
        private const string Client = @"software\Policies\EvteTo, Inc.\EvteTo VDM\Client";

        private readonly string dir = Directory.CreateTempSubdirectory("ui-tests").FullName;
        private readonly FakeRegistry registry = new FakeRegistry();
        /// <summary>
        /// Given to each application as its UI context. Work posted to it is only stored, so a test
        /// can count what was posted.
        /// </summary>
        private readonly QueuedContext uiContext = new QueuedContext();

        static UITests()
        {
            // As in PreferenceTests: named semaphores are Windows-only.
            PreferenceFile.CreateAccessLock = name => new Semaphore(1, 1);
        }

        public UITests()
        {
            // The log-directory policy points the logger that NewApplication creates at this
            // test's own directory.
            registry.Set(RegistryHive.LocalMachine, @"software\Policies\EvteTo, Inc.\EvteTo VDM\Log", "LogFileDirectory", dir);
        }

        public void Dispose()
        {
            // Restores the context captured at construction, because WithLaunchedDesktop replaces
            // the test thread's context.
            SynchronizationContext.SetSynchronizationContext(previous);
            Directory.Delete(dir, true);
        }

        /// <summary>The test thread as the UI thread of WithLaunchedDesktop.</summary>
        private readonly PendingWrites uiThread = new PendingWrites();
        /// <summary>
        /// Field initializers run when the test instance is created, so this captures the context
        /// before any test changes it.
        /// </summary>
        private readonly SynchronizationContext previous = SynchronizationContext.Current;

        /// <summary>A UI thread whose posted work waits in a list.</summary>
        private class QueuedContext : SynchronizationContext
        {
            public List<SendOrPostCallback> Posted { get; } = new();

            /// <summary>
            /// Only the callback is kept and its state is dropped, so posted work can be counted
            /// but not run.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => Posted.Add(d);
        }

        /// <summary>
        /// GetField with NonPublic does not find private fields declared on a base type, so only
        /// fields of the target's own type can be set this way.
        /// </summary>
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

        /// <summary>
        /// Like Set, only instance methods that the runtime type itself declares are found; a
        /// missing name fails with a null reference.
        /// </summary>
        private static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        private static void SetProperty(object target, string property, object value) =>
            target.GetType().GetProperty(property).SetValue(target, value);

        /// <summary>
        /// A MainApplication as its constructor leaves it, with a container as PrismApplication
        /// makes it; the application resources are marked loaded (they merge into a WPF
        /// Application, which can't exist here).
        /// </summary>
        private MainApplication NewApplication()
        {
            // GetUninitializedObject skips every constructor, so no window is created and each
            // field stays null until it is set below.
            var app = (MainApplication)RuntimeHelpers.GetUninitializedObject(typeof(MainApplication));
            var fileService = new FileService();
            var systemEnvironment = new SystemEnvironment();
            var factory = new GroupPolicyFactory(registry);
            // The same factory, file service and environment are shared, so the logger uses the
            // fake registry's log directory.
            var logConfig = new LogConfig(factory, fileService, systemEnvironment);
            Set(app, "regService", registry);
            Set(app, "fileService", fileService);
            Set(app, "systemEnvironment", systemEnvironment);
            Set(app, "groupPolicyFactory", factory);
            Set(app, "policies", new GroupPolicies(factory));
            Set(app, "logConfig", logConfig);
            Set(app, "logger", logConfig.CreateLogger(nameof(MainApplication)));
            Set(app, "appDataDir", dir);
            Set(app, "uiSyncContext", uiContext);
            // The resources type is looked up by name. Marking it initialized makes the
            // application treat its resources as already merged.
            var resources = RuntimeHelpers.GetUninitializedObject(typeof(MainApplication).Assembly.GetType("EvteTo.Elbelix.Client.UI.ApplicationResources"));
            Set(resources, "initialized", true);
            Set(app, "appResources", resources);

            var container = new UnityContainerExtension(new UnityContainer());
            // ContainerLocator is global, so each NewApplication call replaces it with its own
            // container.
            ContainerLocator.SetContainerExtension(container);
            // These are the registrations that the steps below would otherwise expect
            // PrismApplication to have made.
            container.RegisterInstance<IContainerExtension>(container);
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<IDialogService, DialogService>();
            Set(app, "container", container);
            return app;
        }

        private static Type ApplicationService(MainApplication app) =>
            app.Container.GetContainer().Registrations.Last(r => r.RegisteredType == typeof(IApplicationService)).MappedToType;

        [Fact]
        public void ApplicationMode_AppManagementThenKioskThenNonInteractiveThenNormal()
        {
            var app = NewApplication();
            Call(app, "RegisterTypes");
            var modes = new List<string>();
            string[] flags = ["InstallShortcutsThenQuit", "Unattended", "NonInteractive"];
            // The loop runs flags.Length + 1 = 4 times. On the first pass all three flags are set
            // and AppMgtAppService is expected; on the last pass none is set, which gives
            // MainAppService.
            for (var first = 0; first <= flags.Length; first++)
            {
                // the flags from the first one on are all set, so the first one must win
                for (var i = 0; i < flags.Length; i++)
                {
                    SetProperty(app, flags[i], i >= first);
                }
                Call(app, "SetApplicationMode");
                modes.Add(ApplicationService(app).Name);
            }
            Assert.Equal(["AppMgtAppService", "KioskAppService", "NonInteractiveAppService", "MainAppService"], modes);
        }

        [Fact]
        public void LaunchLink_Unattended_StartsInKioskMode()
        {
            var app = NewApplication();
            Call(app, "RegisterTypes");

            // The first element plays the executable's path. The query parameter unattended=true
            // sets Unattended. The call returns true here and in the restricted-server test, where
            // an exit code is set as well.
            Assert.True((bool)Call(app, "ProcessCommandLine", new object[] { new[] { "evteto-view.exe", "evteto-view://broker.example.test/?unattended=true" } }));
            Call(app, "SetApplicationMode");

            Assert.Null(app.AppExitCode);
            Assert.True(app.Unattended);
            Assert.Equal("KioskAppService", ApplicationService(app).Name);
        }

        [Fact]
        public void LaunchLink_ToAServerThePolicyRestricts_SetsTheExitCodeAndPostsTheErrorDialog()
        {
            // The policy names only one server, and the link's host differs from it.
            registry.Set(RegistryHive.LocalMachine, Client, "ServerURL", "allowed.example.test");
            var app = NewApplication();
            Call(app, "RegisterTypes");

            Assert.True((bool)Call(app, "ProcessCommandLine", new object[] { new[] { "evteto-view.exe", "evteto-view://broker.example.test/" } }));

            Assert.Equal(ExitCode.URIGPOConflict, app.AppExitCode);
            // uiContext only stores what is posted, so one stored item shows that the error dialog
            // was scheduled, not shown.
            Assert.Single(uiContext.Posted);
        }

        [Fact]
        public void SingleInstance_SecondIsRefusedOnlyUnderBlockMultipleInstances()
        {
            var first = NewApplication();
            // Both applications read the one fake registry, so setting the policy affects both.
            var second = NewApplication();
            try
            {
                // Without the policy, both instances pass even while the first one is alive.
                Assert.True((bool)Call(first, "CheckSingleInstancePolicy"));
                Assert.True((bool)Call(second, "CheckSingleInstancePolicy"));

                registry.Set(RegistryHive.LocalMachine, Client, "BlockMultipleInstances", 1);
                Assert.True((bool)Call(first, "CheckSingleInstancePolicy"));
                Assert.False((bool)Call(second, "CheckSingleInstancePolicy"));
                // In the default mode the second instance is refused, but no exit code is set.
                Assert.Null(second.AppExitCode);

                // a mode with no user to tell gets an exit code
                SetProperty(second, "Unattended", true);
                Assert.False((bool)Call(second, "CheckSingleInstancePolicy"));
                Assert.Equal(ExitCode.AnotherClientInstanceRunning, second.AppExitCode);
            }
            finally
            {
                // Disposing in finally means neither instance outlives a failing assertion.
                first.Dispose();
                second.Dispose();
            }
        }

        [Fact]
        public void AppManagement_InstallsTheShortcutsTheServerConfiguresThenQuits()
        {
            var app = NewApplication();
            // as Run does, but for the main window, which can't exist here; ProcessCommandLine's
            // start-up parse attaches a Windows console, so the launcher parses as for a handed-over line
            Call(app, "RegisterTypes");
            // The launcher parses the arguments into preferences, and only the install flag is
            // taken from them.
            var prefs = app.Container.Resolve<IParametricLauncher>().Invoke(["-serverURL", "broker.example.test", "-userName", "alice", "-password", "alice-password", "-domainName", "EXAMPLE", "-installShortcutsThenQuit"]);
            SetProperty(app, "InstallShortcutsThenQuit", prefs.InstallShortcutsThenQuit == true);
            Call(app, "SetApplicationMode");
            // Shutdown destroys the main window (WPF): the application's other members answer as they are
            var shutdowns = new List<ExitCode?>();
            // The IApplication proxy records each Shutdown with its exit code and passes every
            // other call on to the application by reflection.
            app.Container.RegisterInstance(HostFake<IApplication>.Create((method, args) =>
            {
                if (method.Name == nameof(IApplication.Shutdown))
                {
                    shutdowns.Add((ExitCode?)args[0]);
                    return null;
                }
                return method.Invoke(app, args);
            }));
            Call(app, "SubscribeEvents");

            app.Container.Resolve<IApplicationService>().Startup();

            // The install leaves exactly one server in the preferences.
            var server = app.Preference.Servers.Single();
            // Both entitlements get an entry in the server's shortcut table.
            Assert.Equal(["desktop-office", "app-notepad"], server.Shortcuts.Keys);
            Assert.Equal(["Start Menu/Example broker/Notepad.lnk"], server.Shortcuts["app-notepad"]);
            // Exactly one Shutdown is expected, and it passes a null exit code.
            Assert.Equal([null], shutdowns);
        }

        /// <summary>
        /// The client after RegisterTypes, with alice signed in to broker.example.test (stand-in
        /// broker.json) and her Office Desktop launched; the session window (002), which can't
        /// exist here, the content dialogs (WPF) and the monitors are host fakes.
        /// </summary>
        private (MainApplication App, IServer Server) WithLaunchedDesktop()
        {
            // the SDK posts the session's and devices' events to the thread that made them
            SynchronizationContext.SetSynchronizationContext(uiThread);
            // The context is set before the application is built, so the SDK objects made below
            // post their events to uiThread.
            var app = NewApplication();
            Call(app, "RegisterTypes");
            // Each session connection is an empty fake, so no session window is created.
            app.Container.RegisterInstance(HostFake<ISessionConnectionFactory>.Create((method, args) => HostFake<ISessionConnection>.Create()));
            app.Container.RegisterInstance(ModelsHost.Monitors());
            app.Container.RegisterInstance(HostFake<IContentDialogService>.Create());
            var service = app.Container.Resolve<IServerService>();
            // Startup runs before Resolve, which looks up the test broker's server.
            service.Startup();
            var server = service.Resolve(new Uri("https://broker.example.test"));
            Assert.True(service.RequestConnect(new EvteTo.Elbelix.Client.Models.Requests.ServerConnectRequest(server, service)));
            Assert.True(server.SubmitWindowsPassword("alice", ModelsHost.Secret("alice-password"), "EXAMPLE"));
            // as 015's EntitlementItem launches
            server.RequestEntitlementAction(new EvteTo.Elbelix.Client.Models.Requests.EntitlementLaunchRequest(service) { Entitlement = "desktop-office" });
            // Publishing the event after the launch request lets its handlers act on the request.
            // RunPosted then runs the SDK events that were posted to this thread, so the session
            // exists before the Single check.
            app.Container.Resolve<IEventAggregator>().GetEvent<EvteTo.Elbelix.Client.Events.EntitlementRequestEvent>().Publish(server);
            uiThread.RunPosted();
            Assert.Single(server.Sessions);
            return (app, server);
        }

        /// <summary>A settings page of 015 as the settings window navigates to it, for server (and data).</summary>
        private static T Page<T>(MainApplication app, IServer server, object data = null, string type = null)
        {
            // Resolving through the container supplies the page's constructor dependencies. The
            // type name lets a page type that is not public be used, read as its public base T.
            var page = (NavigationViewModelBase)app.Container.Resolve(type == null ? typeof(T) : typeof(MainApplication).Assembly.GetType(type));
            // The settings window hands each page the server under "Server" and any entry under
            // "Data".
            page.OnNavigatedTo(new NavigationContext(null, new NavigationParameters { { "Server", server }, { "Data", data } }));
            // Casting through object lets T be any type the page derives from.
            return (T)(object)page;
        }

        [Fact]
        public void SessionDevicePages_ShareTheLaunchedDesktopsUsbDeviceAndDrive()
        {
            var (app, server) = WithLaunchedDesktop();

            var usbPage = Page<SessionsViewModel>(app, server, type: "EvteTo.Elbelix.Client.UI.ViewModels.Settings.UsbRedirectionSettingViewModel");
            var usb = Assert.IsType<SessionUsbViewModel>(Assert.Single(usbPage.Sessions));
            // ready: no state text, the devices instead
            Assert.Null(usb.UsbSessionStateText);
            var device = Assert.IsType<UsbDeviceViewModel>(Assert.Single(usb.UsbDevices));
            Assert.Equal("USB Flash Drive", device.Name);
            // Setting IsConnected starts sharing the device. IsEnabled stays false until the SDK's
            // posted event runs on this thread.
            device.IsConnected = true;
            // the device says it is shared after the call has returned
            Assert.False(device.IsEnabled);
            uiThread.RunPosted();
            Assert.True(device.IsConnected);
            Assert.True(device.IsEnabled);

            var drivePage = Page<StorageDriveRedirectionSettingViewModel>(app, server);
            var drives = Assert.IsType<SessionStorageViewModel>(Assert.Single(drivePage.Sessions));
            Assert.Null(drives.StorageDriveSessionStateText);
            Assert.Equal(["C:", "D:"], drives.StorageDrives.Select(drive => ((StorageDriveViewModel)drive).Name));
            var drive = Assert.IsType<StorageDriveViewModel>(drives.StorageDrives[0]);
            // Unlike the USB device, the drive is connected and enabled as soon as the setter
            // returns.
            drive.IsConnected = true;
            Assert.True(drive.IsConnected && drive.IsEnabled);
        }

        [Fact]
        public void ClientDevicePages_ListThePrintersAndMediaDevicesAndStoreTheChosenOnes()
        {
            var (app, server) = WithLaunchedDesktop();

            var printers = Page<VIPSettingViewModel>(app, server).LocalPrinterList;
            Assert.Equal(["Office Printer", "Label Printer"], printers.Select(printer => printer.Name));
            // The first printer listed is the default one.
            Assert.True(printers[0].IsDefault);

            var media = Page<RtavSettingViewModel>(app, server);
            Assert.True(media.WebcamAvailable && media.MicrophoneAvailable && media.AudioOutDeviceAvailable);
            media.PreferredWebcam = media.WebcamList.Single(webcam => webcam.Name == "Integrated Camera");
            media.PreferredMicrophone = media.MicrophoneList.Single(microphone => microphone.Name == "Headset Microphone");
            media.PreferredAudioOutDevice = media.AudioOutDeviceList.Single(output => output.Description == "Headphones");
            Assert.Equal("Integrated Camera", app.Container.Resolve<IRtavService>().PreferredWebcam.Name);
            Assert.Equal("Headset Microphone", app.Container.Resolve<IRtavService>().PreferredMicrophone.Name);
            // the Default entry is stored as that choice, with no device of its own
            media.PreferredMicrophone = media.MicrophoneList.Single(microphone => microphone == app.Container.Resolve<IRtavService>().DefaultMicrophoneDevice);
            Assert.Same(app.Container.Resolve<IRtavService>().DefaultMicrophoneDevice, app.Container.Resolve<IRtavService>().PreferredMicrophone);
            Assert.Equal(["Headphones"], app.Container.Resolve<IAudioOutService>().PreferredDeviceList.Select(output => output.Description));
        }

        [Fact]
        public void LaunchItemPages_OfferNotepadForMultiLaunchAndTheDesktopsProtocols()
        {
            var (app, server) = WithLaunchedDesktop();

            // At least one entitlement must allow multi-launch before the page is checked.
            Assert.Contains(server.GetEntitlements(), item => item.CanMultiLaunch);
            var multiLaunch = Page<MultiLaunchSettingViewModel>(app, server);
            Assert.Equal(["Notepad"], multiLaunch.MultiLaunchEntitlements.Select(item => ((IEntitlementView)item).Entitlement.Name));

            var desktop = Page<DesktopSettingViewModel>(app, server, server.GetEntitlements().Single(item => item.Name == "Office Desktop"));
            Assert.True(desktop.ProtocolSelectable);
            desktop.SelectedProtocol = desktop.SupportedProtocols.Single(protocol => protocol.Protocol == RemoteProtocol.RDP);
            // Choosing RDP on the page writes straight to the desktop entry in the server's
            // preferences.
            Assert.Equal(RemoteProtocol.RDP, server.ServerPreference.GetDesktop("desktop-office").Protocol);
        }

        /// <summary>The compiled XAML (BAML) of a view, or null.</summary>
        private static Stream Baml(Type view)
        {
            var assembly = view.Assembly;
            // WPF builds store compiled XAML in the assembly's .g.resources resource, under
            // lower-case paths.
            using var resources = new ResourceSet(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
            // The path is built from the type name after the UI namespace prefix: the view
            // MainWindow in Views gives "src/views/mainwindow.baml". A missing entry gives null.
            return resources.GetObject("src/" + view.FullName["EvteTo.Elbelix.Client.UI.".Length..].Replace('.', '/').ToLowerInvariant() + ".baml") as Stream;
        }

        /// <summary>
        /// The view models that views wire through ViewModelLocator.AutoWireViewModel, found in
        /// the views' compiled XAML, as the locator names them.
        /// </summary>
        private static IEnumerable<Type> AutoWiredViewModels()
        {
            var assembly = typeof(MainApplication).Assembly;
            // Every type in a namespace starting with the UI Views namespace is checked, not only
            // the views.
            foreach (var view in assembly.GetTypes().Where(t => t.Namespace?.StartsWith("EvteTo.Elbelix.Client.UI.Views") == true))
            {
                // BAML is binary, but attribute names are stored as text, so decoding the bytes as
                // UTF-8 is enough to find AutoWireViewModel.
                if (Baml(view) is Stream baml && Encoding.UTF8.GetString(new BinaryReader(baml).ReadBytes((int)baml.Length)).Contains("AutoWireViewModel"))
                {
                    var name = view.FullName.Replace(".Views.", ".ViewModels.");
                    // A view named ServersView maps to ServersViewModel; MainWindow maps to
                    // MainWindowViewModel.
                    yield return assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
                }
            }
        }

        /// <summary>
        /// Why the container could not build a type, or null: each constructor parameter (of the
        /// longest constructor, as Unity picks it) must be registered or be a class it can build.
        /// Nothing is built, so no Windows host is called.
        /// </summary>
        private static string Unbuildable(IUnityContainer container, Type type, HashSet<Type> seen)
        {
            // the container gives itself
            if (!seen.Add(type) || type == typeof(IUnityContainer))
            {
                return null;
            }
            // A closed generic type with no registration of its own is looked up by its open
            // definition, such as a closed IFoo<Bar> when only IFoo<> is registered.
            var lookup = type.IsGenericType && !container.IsRegistered(type) ? type.GetGenericTypeDefinition() : type;
            // Only the last unnamed registration is used, since Unity resolves an unnamed request
            // with the latest one.
            var registration = container.Registrations.LastOrDefault(r => r.RegisteredType == lookup && r.Name == null);
            if (registration != null)
            {
                // An instance or singleton that already holds a value needs no build.
                var value = registration.LifetimeManager?.GetValue();
                if (value != null && value != Unity.Lifetime.LifetimeManager.NoValue)
                {
                    return null;
                }
                // An open generic mapping is closed with the requested type's arguments before its
                // constructor is checked.
                type = registration.MappedToType.IsGenericTypeDefinition ? registration.MappedToType.MakeGenericType(type.GetGenericArguments()) : registration.MappedToType;
            }
            // Unity builds Func<T> and Lazy<T> itself, so only T has to be buildable.
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Func<>) || type.GetGenericTypeDefinition() == typeof(Lazy<>)))
            {
                return Unbuildable(container, type.GetGenericArguments()[0], seen);
            }
            // These types cannot be built by the container unless they are registered.
            if (type.IsInterface || type.IsAbstract || type.IsPrimitive || type == typeof(string))
            {
                return $"{type.Name} is not registered";
            }
            // The constructor with the most parameters is checked; a type with no public
            // constructor is reported.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            // Optional parameters are skipped. The first failing parameter is reported with its
            // path, nested as "Outer(param): Inner(param): IFoo is not registered".
            return constructor == null ? $"{type.Name} has no public constructor" : constructor.GetParameters()
                .Where(p => !p.HasDefaultValue)
                .Select(p => Unbuildable(container, p.ParameterType, seen) is string why ? $"{type.Name}({p.Name}): {why}" : null)
                .FirstOrDefault(why => why != null);
        }

        [Fact]
        public void RegisterTypes_BuildsEveryApplicationModeAndAutoWiredViewModel()
        {
            var app = NewApplication();
            // as Run does: the mode is registered after the types
            Call(app, "RegisterTypes");
            Call(app, "SetApplicationMode");
            var container = app.Container.GetContainer();

            var types = AutoWiredViewModels().ToList();
            // This check guards against an empty scan, which would make the assertion below pass
            // with nothing tested.
            Assert.Contains(types, t => t.Name == "ServersViewModel");
            types.AddRange(new[] { "MainAppService", "KioskAppService", "NonInteractiveAppService", "AppMgtAppService" }
                .Select(mode => typeof(MainApplication).Assembly.GetType("EvteTo.Elbelix.Client.UI.Services." + mode)));
            // Each type gets a fresh seen set, so a dependency shared between types is checked for
            // every one of them.
            var failed = types.Select(type => Unbuildable(container, type, new HashSet<Type>())).Where(why => why != null).ToList();

            // The message lists every failure at once, one per line.
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }

        /// <summary>
        /// The methods that a compiled method calls or takes as a delegate, in order: the operands
        /// of its call, callvirt and ldftn instructions that name a method (a MethodDef, MemberRef
        /// or MethodSpec token).
        /// </summary>
        internal static IEnumerable<MethodBase> Called(MethodBase method)
        {
            var il = method.GetMethodBody().GetILAsByteArray();
            // Every byte position is tried, and the bound keeps a four-byte token inside the
            // array.
            for (var i = 0; i + 4 < il.Length; i++)
            {
                // at points at the four-byte token: two bytes after the ldftn prefix, or one byte
                // after call or callvirt, and -1 when there is no match.
                var at = il[i] == 0xFE && il[i + 1] == 0x06 ? i + 2 : il[i] is 0x28 or 0x6F ? i + 1 : -1;
                // The token is little-endian, so its last byte gives the metadata table, which
                // must be a method table.
                if (at > 0 && at + 3 < il.Length && il[at + 3] is 0x06 or 0x0A or 0x2B)
                {
                    yield return method.Module.ResolveMethod(BitConverter.ToInt32(il, at));
                    // The scan resumes after the token; the loop's own increment moves it to the
                    // next instruction byte.
                    i = at + 3;
                }
            }
        }

        /// <summary>
        /// The views that the main window registers for navigation and as dialogs: the type
        /// arguments of the RegisterForNavigation and RegisterDialog calls in its RegisterTypes.
        /// </summary>
        private static IEnumerable<Type> RegisteredViews() =>
            Called(typeof(MainApplication).Assembly.GetType("EvteTo.Elbelix.Client.UI.Views.MainWindow").GetMethod("RegisterTypes", BindingFlags.NonPublic | BindingFlags.Instance))
                .OfType<MethodInfo>().Where(call => call.IsGenericMethod && call.Name is "RegisterForNavigation" or "RegisterDialog")
                .Select(call => call.GetGenericArguments()[0]);

        [Fact]
        public void MainWindow_EveryRegisteredViewHasItsCompiledXaml()
        {
            // Distinct, because a view may be registered both for navigation and as a dialog.
            var views = RegisteredViews().Distinct().ToList();

            // The count is fixed, so adding or removing a registration makes this assertion fail
            // until the number is updated.
            Assert.Equal(51, views.Count);
            Assert.Empty(views.Where(view => Baml(view) == null).Select(view => view.Name));
        }

        [Fact]
        public void PeerCertificateScreen_ShowsAThumbprintStoreFailure_AndOffersContinueForAMismatch()
        {
            (bool ErrorTextVisible, bool ContinueButtonVisible) Navigate(PeerCertificateErrorCode code)
            {
                // The server reports a trusted state, so only the error code decides what the page
                // shows.
                var server = HostFake<IServer>.Create((method, args) =>
                    method.Name == "get_ServerTrustState" ? CertificateState.Trusted : HostFake.Default(method));
                // The screen fake returns the code for the key the page reads, and the server for
                // get_Server.
                var screen = HostFake<IAuthenticationScreen>.Create((method, args) => method.Name switch
                {
                    "get_Server" => server,
                    "GetValue" when (string)args[0] == "@peerCertificatesErrorCode" => code,
                    _ => HostFake.Default(method),
                });
                var page = new PeerCertificateViewModel(HostFake<IStringLocalizer>.Create());
                // as MainAppService.OnServerAuthenticate navigates to it
                page.OnNavigatedTo(new NavigationContext(null, new NavigationParameters { { "screen", screen } }));
                return (page.ErrorTextVisible, page.ContinueButtonVisible);
            }

            // A failure to reach the thumbprint store shows the error text and hides Continue; a
            // certificate mismatch offers Continue instead.
            Assert.Equal((true, false), Navigate(PeerCertificateErrorCode.AccessToThumbprintStoreFailed));
            Assert.Equal((false, true), Navigate(PeerCertificateErrorCode.ServerCertMismatch));
        }

        [Fact]
        public void Localizer_GivesTheResourceText()
        {
            var app = NewApplication();
            Call(app, "RegisterTypes");

            // Resolves the localizer that RegisterTypes registers; the key "OK.Text" corresponds
            // to the resource property OK_Text.
            var text = app.Container.Resolve<IStringLocalizer>()["OK.Text"];

            Assert.False(text.ResourceNotFound);
            Assert.Equal(EvteTo.Elbelix.Client.UI.Properties.Resources.OK_Text, text.Value);
            Assert.False(string.IsNullOrEmpty(text.Value));
        }
    }
}
