/*
 * Drives the client's connect, sign-in, launch and log-out models end to end through one
 * ModelsHost per test, and checks the events they publish by the text each one writes to host.Log.
 * The constructor starts the server service and registers a formatter for every event of interest.
 * Each publish then adds an entry such as "ServerConnecting: broker.example.test", the event name
 * followed by its formatted payload. Tests act through Connect, Submit, SignIn and Launch, which
 * repeat what the UI commands do. Most tests clear the log after setup, so each asserted sequence
 * covers only the step under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.SdkExtensions;
using Microsoft.Win32;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Services;
using EvteTo.Elbelix.Client.UI.ViewModels;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// Connecting, signing in, launching and logging out through the 006 models as the program joins
    /// them (ModelsHost), on the SDK stand-in's broker (broker.json: broker.example.test asks for a
    /// Windows password from the domains EXAMPLE and SALES; alice may launch the Office Desktop and Notepad).
    /// </summary>
    public class ModelsTests : IDisposable
    {
        /// <summary>
        /// Default address for Connect; its host part is what most formatters below write into the
        /// log.
        /// </summary>
        private const string Broker = "https://broker.example.test";
        /// <summary>
        /// Error text a wrong password produces. It appears both in the failed event and as the
        /// suffix of the screen published again for the retry.
        /// </summary>
        private const string BadPassword = "Unknown user name or bad password.";

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets a fresh host, log and
        /// container, disposed in Dispose.
        /// </summary>
        private readonly ModelsHost host = new ModelsHost();
        /// <summary>
        /// Payloads of every ServerAuthenticateEvent in publish order. Submit answers the last one,
        /// so after a failure the screen shown again is the one used.
        /// </summary>
        private readonly List<IAuthenticationScreen> screens;

        public ModelsTests()
        {
            // Startup readies the service (until then RequestConnect only queues).
            host.ServerService.Startup();
            // A screen with an error is logged as its name plus the error in parentheses, e.g.
            // "WindowsPassword (Unknown user name or bad password.)".
            screens = host.Watch<ServerAuthenticateEvent, IAuthenticationScreen>(s => s.Name + (s.Error == null ? "" : $" ({s.Error})"));
            host.Watch<ServerConnectingEvent, IServer>(s => s.Uri.Host);
            host.Watch<ServerConnectedEvent, IServer>(s => s.Uri.Host);
            host.Watch<ServerAuthenticatingEvent, ServerAuthenticatingEventArgs>(a => a.Server.Uri.Host);
            host.Watch<ServerAuthenticationFailedEvent, ServerAuthenticationFailedEventArgs>(a => a.Error);
            host.Watch<ServerLoggedInEvent, IServer>(s => s.Uri.Host);
            // Entitlement names joined with ", ", which gives "Office Desktop, Notepad" once alice
            // is logged in.
            host.Watch<EntitlementLoadedEvent, IServer>(s => string.Join(", ", s.GetEntitlements().Select(e => e.Name)));
            host.Watch<GetAuthStatusDoneEvent, IServer>(s => s.Uri.Host);
            host.Watch<SessionLaunchingEvent, SessionLaunchingEventArgs>(a => a.Entitlement.Name);
            host.Watch<SessionCreatedEvent, IServer>(s => string.Join(", ", s.Sessions.Select(x => x.Name)));
            host.Watch<ShowServerHomeEvent, IServer>(s => s.Uri.Host);
            host.Watch<ServerLoggingOutEvent, IServer>(s => s.Uri.Host);
            // The null-conditional lets a logged-out event without a server be logged instead of
            // failing inside the formatter.
            host.Watch<ServerLoggedOutEvent, IServer>(s => s?.Uri.Host);
        }

        public void Dispose() => host.Dispose();

        /// <summary>The UI's Connect command: the server from the service, then a connect request.</summary>
        private IServer Connect(string url = Broker)
        {
            host.AsUIThread();
            var server = host.ServerService.Resolve(new Uri(url));
            // The service was started in the constructor, so the request runs at once and its
            // events are already in the log when Connect returns.
            Assert.True(host.ServerService.RequestConnect(new ServerConnectRequest(server, host.ServerService)));
            return server;
        }

        /// <summary>The password screen's submit (015 WindowsPasswordAuthViewModel).</summary>
        private bool Submit(string user, string password) =>
            screens.Last().Server.SubmitWindowsPassword(user, ModelsHost.Secret(password), "EXAMPLE");

        /// <summary>
        /// Connects to the default broker and logs alice in, then clears the log so callers assert
        /// only their own events.
        /// </summary>
        private IServer SignIn()
        {
            var server = Connect();
            Assert.True(Submit("alice", "alice-password"));
            Assert.True(server.IsLoggedIn);
            host.Log.Clear();
            return server;
        }

        [Fact]
        public void ConnectingAServerFromTheDataFileAsksForItsWindowsPasswordScreen()
        {
            // With the trailing slash the resolved server still ends up current, with a Uri equal
            // to its connection's address.
            var server = Connect(Broker + "/");

            Assert.Equal(new[]
            {
                "ServerConnecting: broker.example.test",
                "ServerConnected: broker.example.test",
                "ServerAuthenticate: WindowsPassword",
            }, host.Log);
            // Exactly one screen was published, and it belongs to the server that was resolved.
            Assert.Same(server, screens.Single().Server);
            Assert.Same(server, host.ServerService.Current);
            Assert.Equal(server.Uri, server.ServerConnection.ServerAddress);
        }

        [Fact]
        public void PasswordSubmittedThroughTheScreenLogsInAndLoadsTheUsersEntitlements()
        {
            var server = Connect();
            // Drops the connect events so the assertion covers only the submit.
            host.Log.Clear();

            Assert.True(Submit("alice", "alice-password"));

            Assert.Equal(new[]
            {
                "ServerAuthenticating: broker.example.test",
                "ServerLoggedIn: broker.example.test",
                "EntitlementLoaded: Office Desktop, Notepad",
            }, host.Log);
            // The login is remembered for the next time.
            Assert.Equal("alice", server.ServerPreference.LastUsername);
            // The domain comes from the fixed "EXAMPLE" that Submit passes.
            Assert.Equal("EXAMPLE", server.ServerPreference.LastDomain);
        }

        [Fact]
        public void WrongPasswordPublishesAuthenticationFailedAndTheScreenAgainWithTheError()
        {
            var server = Connect();
            host.Log.Clear();

            // A valid user name with another user's password.
            Assert.True(Submit("alice", "bob-password"));

            Assert.Equal(new[]
            {
                "ServerAuthenticating: broker.example.test",
                "ServerAuthenticationFailed: " + BadPassword,
                $"ServerAuthenticate: WindowsPassword ({BadPassword})",
            }, host.Log);
            // The failed attempt leaves the server logged out, and the screen published again lets
            // the user retry.
            Assert.False(server.IsLoggedIn);
        }

        [Fact]
        public void PasswordScreenListsTheServersDomainsAndItsLoginSignsIn()
        {
            var server = Connect();
            host.Log.Clear();
            // Resolved from the container, so the view model gets the host's own services.
            var screen = host.Container.Resolve<WindowsPasswordAuthViewModel>();

            // As MainAppService.OnServerAuthenticate navigates to it.
            screen.OnNavigatedTo(new NavigationContext(null, new NavigationParameters { { "screen", screens.Last() } }));
            screen.Username = "alice";
            screen.Password = ModelsHost.Secret("alice-password");

            // The domains are listed in the order the broker gives them.
            Assert.Equal(new[] { "EXAMPLE", "SALES" }, screen.DomainsDisplay);
            // An unlisted domain turns the login off; each domain picked from the list asks again.
            screen.Domain = "OTHER";
            Assert.False(screen.LoginCommand.CanExecute());
            // Counts CanExecuteChanged raises. Two domain changes below must give 2, one per
            // change.
            var told = 0;
            screen.LoginCommand.CanExecuteChanged += (_, _) => told++;
            screen.DomainDisplay = "SALES";
            screen.DomainDisplay = "EXAMPLE";
            Assert.Equal(2, told);
            Assert.True(screen.LoginCommand.CanExecute());
            screen.LoginCommand.Execute();
            Assert.Contains("ServerLoggedIn: broker.example.test", host.Log);
            Assert.True(server.IsLoggedIn);
        }

        /// <summary>
        /// The UI's launch (015 EntitlementItem): the request, then EntitlementRequestEvent. The
        /// session connects when the remote display says so, after the launch call returned.
        /// </summary>
        private ISession Launch(IServer server, string entitlement)
        {
            // The request only queues. Publishing EntitlementRequestEvent makes the scheduler run
            // it, and NextWindowCall waits for the remote window's first call.
            server.RequestEntitlementAction(new EntitlementLaunchRequest(host.ServerService) { Entitlement = entitlement });
            host.Events.GetEvent<EntitlementRequestEvent>().Publish(server);
            Assert.Equal("OnConnected", host.NextWindowCall());
            // The newest session is the one this launch created.
            return server.Sessions.Last();
        }

        [Fact]
        public void LaunchRequestGoesThroughTheSchedulerToAConnectedSession()
        {
            var server = SignIn();

            Launch(server, "desktop-office");

            Assert.Equal(new[]
            {
                "SessionLaunching: Office Desktop",
                "SessionCreated: Office Desktop",
                "ShowServerHome: broker.example.test",
            }, host.Log);
            var session = Assert.Single(server.Sessions);
            Assert.True(session.IsDesktop);
            // The connected session is the same object handed to the remote connection.
            Assert.Same(session, Assert.Single(host.RemoteConnections));
        }

        [Fact]
        public void DisconnectFromTheSessionWindowEndsTheSessionAndTellsTheWindow()
        {
            var server = SignIn();
            var session = Launch(server, "desktop-office");
            Assert.True(session.IsMeaningful);

            // RemoteWindowViewModel, once the user confirmed closing the window.
            session.Disconnect();

            // The window is told first and the session is removed afterwards, so the count is
            // polled for up to 10000 ms.
            Assert.Equal("OnDisconnected: The session was disconnected.", host.NextWindowCall());
            Assert.True(System.Threading.SpinWait.SpinUntil(() => server.Sessions.Count == 0, 10000));
        }

        [Fact]
        public void IdleTimeoutWarningOfAServerWithAConnectedApplicationReachesTheApplicationService()
        {
            var server = SignIn();
            Launch(server, "app-notepad");
            // Watched only after the launch, so the list holds nothing but warnings from the raise
            // below.
            var warnings = host.Watch<IdleTimeoutWarningEvent, IdleTimeoutWarningEventArgs>(a => a.Server.Uri.Host);

            // As the native library raises it on the SDK server (MainApplication hands the event to
            // IApplicationService.OnServerIdleTimeoutWarn).
            var sdkServer = (IElbelixServer)server.GetType().GetProperty("ElbelixServer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
            sdkServer.IdleTimeoutWarning.CallRaise(sdkServer);

            Assert.Same(server, Assert.Single(warnings).Server);
        }

        [Fact]
        public void FolderPage_SavesTheFolderAsThePickedItemsAndTellsTheServerHome()
        {
            var server = SignIn();
            // the 015 services that the entitlement views take, as 015 registers them
            host.Container.RegisterSingleton<IEntitlementItemService, EntitlementItemService>();
            host.Container.RegisterSingleton<IServerSettingsViewService, ServerSettingsViewService>();
            host.Container.RegisterSingleton<IDialogServiceEx, DialogServiceEx>();
            var updates = host.Watch<EntitlementFolderUpdateEvent, EntitlementFolderUpdateEventArgs>(e => $"{e.ActionType} {e.EntitlementFolderName}");
            var page = host.Container.Resolve<CreateOrEditEntitlementFolderViewModel>();

            page.OnNavigatedTo(new NavigationContext(null, new NavigationParameters { { "server", server }, { "newCreated", true } }));
            // With no name entered, OK cannot run.
            Assert.False(page.OkCommand.CanExecute());
            // Surrounding spaces are dropped: the folder is saved as "Work".
            page.Name = " Work ";
            page.Entitlements[0].IsSelected = true;
            page.OkCommand.Execute();

            Assert.Equal("AddFolder Work", updates.Select(e => $"{e.ActionType} {e.EntitlementFolderName}").Single());
            Assert.Equal(["Work"], server.GetEntitlementFolders());
            // The picked entitlement, found by id among the server's entitlements, now carries the
            // folder as well.
            Assert.Equal(["Work"], server.GetEntitlements().First(e => e.Id == page.Entitlements[0].Entitlement.Entitlement.Id).GetEntitlementFolders());
        }

        [Fact]
        public void LoggingOutPublishesServerLoggedOut()
        {
            var server = SignIn();

            // The UI's log-off (015 ServerLogOffConfirmViewModel).
            Assert.True(server.Disconnect(false));

            Assert.Equal(new[]
            {
                "ServerLoggingOut: broker.example.test",
                "ServerLoggedOut: broker.example.test",
            }, host.Log);
            // Logging out clears the service's current server.
            Assert.Null(host.ServerService.Current);
            Assert.False(server.IsLoggedIn);
        }

        [Fact]
        public void CancelledReAuthenticationPublishesReAuthCanceled_AlsoWithEnforcedLaunchOff()
        {
            var server = SignIn();
            // Watched only here, since no other test checks this event.
            host.Watch<ServerReAuthCanceledEvent, IServer>(s => s.Uri.Host);
            // as app management mode (015 AppMgtAppService) turns it off
            server.EnforcedLaunchEnabled = false;

            // The re-authentication screen's Cancel (015 sign-in view models).
            server.CancelLogin(true);

            Assert.Contains("ServerReAuthCanceled: broker.example.test", host.Log);
            // Cancelling the re-authentication keeps the existing login.
            Assert.True(server.IsLoggedIn);
        }

        [Fact]
        public void SchedulerRunsRefreshThenAuthStatusThenLaunch_WhateverOrderTheyWereRequestedIn()
        {
            var server = SignIn();

            // Queued as launch, auth status, refresh, the reverse of the order the log shows. A
            // single publish then runs all three.
            server.RequestEntitlementAction(new EntitlementLaunchRequest(host.ServerService) { Entitlement = "app-notepad" });
            server.RequestEntitlementAction(new GetAuthStatusRequest());
            server.RequestEntitlementAction(new EntitlementRefreshRequest(true));
            host.Events.GetEvent<EntitlementRequestEvent>().Publish(server);

            Assert.Equal(new[]
            {
                "EntitlementLoaded: Office Desktop, Notepad",
                "GetAuthStatusDone: broker.example.test",
                "SessionLaunching: Notepad",
                "SessionCreated: Notepad",
                "ShowServerHome: broker.example.test",
            }, host.Log);
        }
        [Fact]
        public void ConnectRequestForAnotherServerLogsOutTheCurrentOneFirst_ThenConnectsTheQueuedOne()
        {
            SignIn();
            // The UI's answer to ServerDisconnectRequestEvent: the user confirms the log-off
            // (015 ServerLogOffConfirmViewModel).
            host.Events.GetEvent<ServerDisconnectRequestEvent>().Subscribe(args => args.Server.Disconnect(false), ThreadOption.PublisherThread, keepSubscriberReferenceAlive: true);

            // This broker's first screen is a Disclaimer rather than a password screen.
            var second = Connect("https://secure.example.test");

            // LoggedOut replays the queued request instead of showing the logged-out screen.
            Assert.Equal(new[]
            {
                "ServerLoggingOut: broker.example.test",
                "ServerConnecting: secure.example.test",
                "ServerConnected: secure.example.test",
                "ServerAuthenticate: Disclaimer",
            }, host.Log);
            // The queued server becomes current once the first one has logged out.
            Assert.Same(second, host.ServerService.Current);
        }

        [Fact]
        public void ConnectRequestWithALaunchForTheSignedInServerLaunchesWithoutReconnecting()
        {
            var server = SignIn();

            // The entitlement is given by its display name "Notepad" rather than the id
            // "app-notepad" used elsewhere, and it still launches on the signed-in server.
            Assert.True(host.ServerService.RequestConnect(new ServerConnectRequest(host.ServerService.Resolve(new Uri(Broker)), host.ServerService)
            {
                EntitlementAction = new EntitlementLaunchRequest(host.ServerService) { Entitlement = "Notepad" },
            }));

            Assert.Equal(new[]
            {
                "SessionLaunching: Notepad",
                "SessionCreated: Notepad",
                "ShowServerHome: broker.example.test",
            }, host.Log);
            Assert.True(Assert.Single(server.Sessions).IsApplication);
        }

        [Fact]
        public void SingleAutoConnectLaunchesTheUsersOnlyDesktopAtLogin_AndDropsOtherPendingLaunches()
        {
            // Policy value under the machine policies key that turns on SingleAutoConnect.
            host.Registry.Set(RegistryHive.LocalMachine, @"software\Policies\EvteTo, Inc.\EvteTo VDM\Client", "SingleAutoConnect", 1);
            host.AsUIThread();
            // A launch queued with the connect request (bob's only entitlement is the desktop).
            var server = host.ServerService.Resolve(new Uri(Broker));
            // The launch waits in the connect request until login finishes.
            Assert.True(host.ServerService.RequestConnect(new ServerConnectRequest(server, host.ServerService)
            {
                EntitlementAction = new EntitlementLaunchRequest(host.ServerService) { Entitlement = "desktop-office" },
            }));
            host.Log.Clear();

            // bob's only entitlement is the desktop.
            Assert.True(Submit("bob", "bob-password"));
            // the connected session tells the scheduler (posted), which must not launch again
            Assert.Equal("OnConnected", host.NextWindowCall());

            Assert.Equal(new[]
            {
                "ServerAuthenticating: broker.example.test",
                "ServerLoggedIn: broker.example.test",
                "EntitlementLoaded: Office Desktop",
                "SessionLaunching: Office Desktop",
                "SessionCreated: Office Desktop",
                "ShowServerHome: broker.example.test",
            }, host.Log);
            // The queued launch and the auto-connect together give one session, not two.
            Assert.Single(server.Sessions);
        }

        [Fact]
        public void AfterReconnectingOneAuthStatusAnswerAsksTheSchedulerOnce()
        {
            var server = SignIn();
            // Logs out and signs in again on the same server object, so any subscriptions from the
            // first login would still be in place.
            Assert.True(server.Disconnect(false));
            Connect();
            Assert.True(Submit("alice", "alice-password"));
            int asks = 0;
            host.Events.GetEvent<EntitlementRequestEvent>().Subscribe(_ => asks++, ThreadOption.PublisherThread, keepSubscriberReferenceAlive: true);

            server.RequestEntitlementAction(new GetAuthStatusRequest());
            server.ProcessEntitlementRequest();

            // A single auth-status answer must publish EntitlementRequestEvent once, not once per
            // login.
            Assert.Equal(1, asks);
        }

        [Fact]
        public void WithTheServerUrlPolicyLoggingOutQuitsTheClient()
        {
            // The ServerURL policy locks the client to this broker.
            host.Registry.Set(RegistryHive.LocalMachine, @"software\Policies\EvteTo, Inc.\EvteTo VDM\Client", "ServerURL", "broker.example.test");
            int quits = 0;
            host.Events.GetEvent<ClientQuitEvent>().Subscribe(() => quits++, ThreadOption.PublisherThread, keepSubscriberReferenceAlive: true);
            var server = SignIn();

            Assert.True(server.Disconnect(false));

            // A locked server has no server home page to go back to.
            Assert.Equal(1, quits);
            // Only the logging-out event is logged; no logged-out event follows, because the
            // client quits instead.
            Assert.Equal(new[] { "ServerLoggingOut: broker.example.test" }, host.Log);
        }
    }
}
