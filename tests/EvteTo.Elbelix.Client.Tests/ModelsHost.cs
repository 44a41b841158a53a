using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Infra.Services;
using EvteTo.Elbelix.Client.InterProcess;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Models.Factories;
using EvteTo.Elbelix.Client.Models.Services;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.Preferences.Factories;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The 006 models joined in a Unity container as 015's MainApplication.RegisterTypes joins
    /// them (UITests runs that method itself), on the SDK stand-in and its broker.json. Only hosts
    /// are fakes: the registry, the application's window side (its UI thread runs actions inline),
    /// monitors, hotkeys and the remote-session window (002), plus the two 015 pieces the services
    /// take but these paths never call (log config, localizer).
    /// </summary>
    public sealed class ModelsHost : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("models").FullName;
        private readonly PendingWrites writes = new PendingWrites();
        private readonly SynchronizationContext previous = SynchronizationContext.Current;

        static ModelsHost()
        {
            // As in PreferenceTests: named semaphores are Windows-only.
            PreferenceFile.CreateAccessLock = name => new Semaphore(1, 1);
        }

        public ModelsHost()
        {
            // The test thread is the UI thread: the aggregator takes its context, so UIThread
            // subscribers run inline; work posted to it (the SDK's session events) runs when the
            // test waits for the window; the preference writes are counted, to wait for them at the end.
            SynchronizationContext.SetSynchronizationContext(writes);
            var registry = Registry;
            var policies = new GroupPolicies(new GroupPolicyFactory(registry));
            var preference = new Preference(Path.Combine(dir, "prefs.txt"), policies);

            Container = new UnityContainerExtension(new UnityContainer());
            Container.RegisterInstance<IContainerExtension>(Container);
            Container.RegisterInstance<IContainerProvider>(Container);
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            Container.RegisterInstance<ILogger>(NullLogger.Instance);
            Container.RegisterInstance<IGroupPolicies>(policies);
            Container.RegisterInstance<IPreference>(preference);
            Container.RegisterInstance<IApplication>(new FakeApp(Environment.ProcessId, dir, policies, preference));
            Container.RegisterInstance<IRegistryService>(registry);
            Container.RegisterSingleton<IFileService, FileService>();
            Container.RegisterSingleton<IProcessIdentity, ProcessIdentity>();

            Container.RegisterSingleton<IServerService, ServerService>();
            Container.RegisterSingleton<IServerFactory, ServerFactory>();
            Container.RegisterSingleton<IAuthenticationScreenFactory, AuthenticationScreenFactory>();
            Container.RegisterSingleton<IEntitlementFactory, EntitlementFactory>();
            Container.RegisterSingleton<ISessionFactory, SessionFactory>();
            Container.RegisterSingleton<ISessionService, SessionService>();
            Container.RegisterSingleton<IInstallationFileInfoFactory, InstallationFileInfoFactory>();
            Container.RegisterSingleton<IClientService, ClientService>();
            Container.RegisterInstance<IElbelixClient>(ElbelixClient.Current());
            Container.RegisterInstance<IElbelixLogger>(ElbelixLogger.Current());
            Container.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance);

            Container.RegisterInstance(HostFake<ILogConfig>.Create());
            Container.RegisterInstance(HostFake<IStringLocalizer>.Create());
            Container.RegisterInstance(HostFake<IHotKeyService>.Create());
            Container.RegisterInstance(Monitors());
            // The remote-session window (002) that Session.Connect asks for.
            Container.RegisterInstance(HostFake<ISessionConnectionFactory>.Create((method, args) =>
            {
                RemoteConnections.Add((ISession)args[0]);
                return HostFake<ISessionConnection>.Create((call, values) =>
                {
                    windowCalls.Add(call.Name + (values.Length == 0 ? "" : ": " + values[0]));
                    return HostFake.Default(call);
                });
            }));

            ServerService = Container.Resolve<IServerService>();
        }

        /// <summary>The monitors of the machine (a host): one of 1920 by 1080.</summary>
        public static IMonitorService Monitors() => HostFake<IMonitorService>.Create((method, args) => method.Name switch
        {
            "get_VirtualScreen" => new Rect(0, 0, 1920, 1080),
            "ValidateMonitors" => new List<int>(),
            "GetWindowedDisplaySize" or "GetLargeDisplaySize" or "GetSmallDisplaySize" => new DesktopSize(1280, 800),
            _ => HostFake.Default(method),
        });

        /// <summary>
        /// Makes the calling test's thread the UI thread, as the constructor does (xunit gives the
        /// test method a context of its own): the SDK posts its session events to the thread that
        /// made the session, and they run when the test waits for the window.
        /// </summary>
        public void AsUIThread() => SynchronizationContext.SetSynchronizationContext(writes);

        public UnityContainerExtension Container { get; }

        /// <summary>Policies are read from here on first use.</summary>
        public FakeRegistry Registry { get; } = new FakeRegistry();

        public IServerService ServerService { get; }

        public IEventAggregator Events => Container.Resolve<IEventAggregator>();

        /// <summary>The sessions a remote-session window was made for.</summary>
        public List<ISession> RemoteConnections { get; } = new List<ISession>();

        private readonly BlockingCollection<string> windowCalls = new BlockingCollection<string>();

        /// <summary>The next call that a session made on its window ("OnConnected", "OnDisconnected: reason").</summary>
        public string NextWindowCall()
        {
            // the window hears from the remote display through work posted to the UI thread
            string call = null;
            return SpinWait.SpinUntil(() =>
            {
                writes.RunPosted();
                return windowCalls.TryTake(out call);
            }, 10000) ? call : "no call within 10 s";
        }

        /// <summary>The events seen by Watch, in the order they were published.</summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>Logs each TEvent as "name: what describe gives"; returns the payloads.</summary>
        public List<TPayload> Watch<TEvent, TPayload>(Func<TPayload, string> describe) where TEvent : PubSubEvent<TPayload>, new()
        {
            var payloads = new List<TPayload>();
            Events.GetEvent<TEvent>().Subscribe(payload =>
            {
                payloads.Add(payload);
                Log.Add(typeof(TEvent).Name.Replace("Event", "") + ": " + describe(payload));
            }, ThreadOption.PublisherThread, keepSubscriberReferenceAlive: true);
            return payloads;
        }

        public static SecureString Secret(string text)
        {
            var secret = new SecureString();
            foreach (char c in text)
                secret.AppendChar(c);
            return secret;
        }

        public void Dispose()
        {
            writes.WaitForIdle();
            SynchronizationContext.SetSynchronizationContext(previous);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The test classes that set Prism's ContainerLocator, which is one per process, run one after
    /// the other.
    /// </summary>
    public static class ClientHosts
    {
        public const string Name = "ContainerLocator";
    }

    public static class HostFake
    {
        public static object Default(MethodInfo method) =>
            method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
    }

    /// <summary>A host interface whose members answer through answer, else with default values.</summary>
    public class HostFake<T> : DispatchProxy where T : class
    {
        private Func<MethodInfo, object[], object> answer;

        public static T Create(Func<MethodInfo, object[], object> answer = null)
        {
            T fake = Create<T, HostFake<T>>();
            ((HostFake<T>)(object)fake).answer = answer ?? ((method, args) => HostFake.Default(method));
            return fake;
        }

        protected override object Invoke(MethodInfo method, object[] args) => answer(method, args);
    }
}
