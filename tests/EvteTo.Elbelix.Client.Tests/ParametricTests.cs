/*
 * Runs ParametricLauncher over command lines and launch links, and checks its exit codes, its
 * flags and the ServerConnectRequest it queues. The constructor registers the host objects the
 * launcher needs, with the monitor service reporting no monitors, then registers the launcher type
 * so that each resolve builds a new one. The server service is never started, so requests stay in
 * its private pendingActions queue, which ConnectRequests reads by reflection. One test runs a
 * second process identity to check that arguments are handed to an instance already holding the
 * server.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Prism.Events;
using Prism.Ioc;
using Unity;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.InterProcess;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.Parametric;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The command line and the launch link through ParametricLauncher, resolved from the models'
    /// container as 015's RegisterTypes registers it, with forwarded
    /// arguments (isStartup false: at start-up the parent console is attached through Win32). The
    /// server service is not started, so a connect request waits in its queue, where it is read.
    /// </summary>
    public class ParametricTests : IDisposable
    {
        /// <summary>
        /// Client part of the registry path; the policy test puts it under software\Policies.
        /// </summary>
        private const string Client = @"EvteTo, Inc.\EvteTo VDM\Client";

        private readonly ModelsHost host = new ModelsHost();

        public ParametricTests()
        {
            host.Container.RegisterInstance(HostFake<ISupportInformation>.Create());
            // Answers the AllMonitors getter with an empty array and every other member with its
            // default.
            host.Container.RegisterInstance(HostFake<IMonitorService>.Create((method, args) =>
                method.Name == "get_AllMonitors" ? Array.Empty<IMonitor>() : HostFake.Default(method)));
            // Unity's default lifetime is transient, so each Launcher access resolves a fresh
            // launcher and separate invocations share no parse state.
            host.Container.Instance.RegisterType<IParametricLauncher, ParametricLauncher>();
        }

        public void Dispose() => host.Dispose();

        private IParametricLauncher Launcher => host.Container.Resolve<IParametricLauncher>();

        /// <summary>
        /// Reads the service's private pending queue by reflection and keeps only connect requests,
        /// ignoring any other queued actions.
        /// </summary>
        private List<ServerConnectRequest> ConnectRequests() =>
            ((Queue<IServerAction>)typeof(EvteTo.Elbelix.Client.Models.Services.ServerService)
                .GetField("pendingActions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.ServerService))
            .OfType<ServerConnectRequest>().ToList();

        [Fact]
        public void CommandLine_EndsInServerConnectRequestWithItsValues()
        {
            var launcher = Launcher;
            // A server given without a scheme becomes an https address.
            var result = launcher.Invoke(["-serverURL", "broker.example.test", "-userName", "alice", "-domainName", "EXAMPLE", "-desktopName", "Office Desktop", "-launchMinimized"]);

            // A null exit code means the client keeps running rather than exiting.
            Assert.Null(result.ExitCode);
            Assert.True(launcher.IsFromCLI && launcher.IsLaunchMinimized && !launcher.IsFromURI);
            var request = Assert.Single(ConnectRequests());
            Assert.Equal(new Uri("https://broker.example.test"), request.Server.Uri);
            Assert.Equal(("alice", "EXAMPLE"), (request.ParametricPreference.UserName, request.ParametricPreference.DomainName));
            Assert.Equal("Office Desktop", request.EntitlementAction.Entitlement);
        }

        [Fact]
        public void LinkAfterProgramName_EndsInTheSameRequestAndItsAction()
        {
            var launcher = Launcher;
            // A link passed as [program, link] (slips S1), with a key read under its declared name (S5).
            var result = launcher.Invoke(["evteto-view.exe", "evteto-view://alice@broker.example.test:443/Office%20Desktop?action=browse&domainName=EXAMPLE&titanBroker=tb.example"]);

            Assert.Null(result.ExitCode);
            Assert.True(launcher.IsFromURI);
            var request = Assert.Single(ConnectRequests());
            Assert.Equal(new Uri("https://broker.example.test"), request.Server.Uri);
            Assert.Equal(("alice", "EXAMPLE"), (request.ParametricPreference.UserName, request.ParametricPreference.DomainName));
            Assert.Equal(("EntitlementBrowseRequest", "Office Desktop"), (request.EntitlementAction.GetType().Name, request.EntitlementAction.Entitlement));
            Assert.Equal("tb.example", result.TitanBroker);
        }

        [Fact]
        public void ConsoleOptions_ReturnTheirExitCodeAndConnectNothing()
        {
            bool shutdown = false;
            // Runs on the publisher thread, so the flag is already set when Invoke returns.
            host.Events.GetEvent<ShutdownEvent>().Subscribe(() => shutdown = true, ThreadOption.PublisherThread, true);

            Assert.Equal(ExitCode.OK, Launcher.Invoke(["-shutdown"]).ExitCode);
            Assert.True(shutdown);
            // An option with a slash prefix is accepted too, and with no monitors reported it
            // still ends with OK.
            Assert.Equal(ExitCode.OK, Launcher.Invoke(["/listMonitors"]).ExitCode);
            Assert.Empty(ConnectRequests());
        }

        [Fact]
        public void UnknownOption_ReturnsParseErrorWithItsMessage()
        {
            var error = new StringWriter();
            var previous = Console.Error;
            // Parse errors go to standard error, so it is captured here and restored in finally
            // for the tests that follow.
            Console.SetError(error);
            try
            {
                Assert.Equal(ExitCode.InvalidArguments, Launcher.Invoke(["-serverURL", "broker.example.test", "-bogus"]).ExitCode);
            }
            finally
            {
                Console.SetError(previous);
            }
            Assert.Contains("Unrecognized command or argument '-bogus'", error.ToString());
            Assert.Empty(ConnectRequests());
        }

        [Fact]
        public void OptionNamedByAnotherOptionsPrefix_KeepsItsOwnName()
        {
            // -usernameHint starts with -userName (slips S4).
            var result = Launcher.Invoke(["-usernameHint", "alice@example", "-userName", "bob"]);

            Assert.Null(result.ExitCode);
            Assert.Equal(("alice@example", "bob"), (result.UsernameHint, result.UserName));
        }

        [Fact]
        public void PolicyServerUrl_WinsOverTheCommandLine()
        {
            host.Registry.Set(RegistryHive.LocalMachine, @"software\Policies\" + Client, "ServerURL", "broker.example.test");

            // A command-line server that differs from the policy value is refused before anything
            // is queued.
            var refused = Launcher.Invoke(["-serverURL", "other.example.test", "-userName", "alice"]);
            Assert.Equal(ExitCode.CLIGPOConflict, refused.ExitCode);
            Assert.Empty(ConnectRequests());

            // Without -serverURL, the policy address is used.
            Assert.Null(Launcher.Invoke(["-userName", "alice"]).ExitCode);
            Assert.Equal(new Uri("https://broker.example.test"), Assert.Single(ConnectRequests()).Server.Uri);
        }

        [Fact]
        public void UseExisting_HandsTheArgumentsToTheRunningInstanceThatHoldsTheServer()
        {
            var uri = new Uri("https://broker.example.test/");
            // The process id is moved a million away from the current one, and the instance shares
            // the same local data folder.
            var running = new ProcessIdentity(new FakeApp(Environment.ProcessId + 1000000, host.Container.Resolve<IApplication>().LocalAppDataDir), new EvteTo.Elbelix.Client.Infra.Services.FileService());
            var received = new BlockingCollection<string[]>();
            // Arguments forwarded to the running instance are collected in received.
            Assert.True(InterProcessTests.StartWithoutContext(running, received.Add));
            try
            {
                // Tells the running instance it holds this server, for this user and domain.
                Assert.True(running.SetServerConnectionInfo(InterProcessTests.FakeServer.Create(uri, new ServerConnection { ServerAddress = uri, UserName = "alice", DomainName = "EXAMPLE" })));
                string[] args = ["-useExisting", "-serverURL", "broker.example.test", "-userName", "alice", "-domainName", "EXAMPLE"];

                // The spread copies args, so the comparison below is against the untouched
                // original.
                Assert.Equal(ExitCode.OK, Launcher.Invoke([.. args]).ExitCode);
                // Waits up to 10 seconds for the forwarded arguments.
                Assert.True(received.TryTake(out var sent, TimeSpan.FromSeconds(10)));
                Assert.Equal(args, sent);
                // When the arguments are handed over, nothing is queued in this process.
                Assert.Empty(ConnectRequests());
            }
            finally
            {
                // The running instance is stopped before it is disposed.
                running.Stop();
                running.Dispose();
            }
        }

        [Fact]
        public void KioskMode_KeepsItsForcedWindowedLayout()
        {
            // -unattended forces the windowed layout (slips S3), which must read back.
            var result = Launcher.Invoke(["-unattended", "-serverURL", "broker.example.test", "-userName", "CM-00:1A:2B:3C:4D:5E"]);

            Assert.Null(result.ExitCode);
            // -unattended forces the windowed layout, and the result reports it.
            Assert.Equal(DesktopLayout.Windowed, result.DesktopLayout);
        }
    }
}
