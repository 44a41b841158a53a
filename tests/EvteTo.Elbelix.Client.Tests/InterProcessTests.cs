/*
 * Runs several ProcessIdentity instances in one test process as if they were separate client
 * instances. Each gets a FakeApp with its own fake process id and the test's temporary directory,
 * listens on a named pipe, and keeps a marker file named after its pipe in that directory. The
 * tests send arguments over the pipe, store server connection info in a marker, and check that
 * SendMessage picks the instance whose marker matches, deletes markers with no live pipe behind
 * them, and doesn't send to its own instance. Dispose stops and disposes each identity made, then
 * deletes the directory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra.Services;
using EvteTo.Elbelix.Client.InterProcess;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// xunit makes a new instance for each test and disposes it afterwards, so each test gets its
    /// own directory and identities.
    /// </summary>
    public class InterProcessTests : IDisposable
    {
        // Pipe names embed the process id and are machine-wide, so each identity gets its own fake id.
        private static int nextProcessId = 100000;
        // Marker files are found by prefix in the directory, so each test has its own.
        private readonly string dir = Directory.CreateTempSubdirectory("interprocess").FullName;
        /// <summary>
        /// Senders are kept here too, so Dispose can stop every identity a test made.
        /// </summary>
        private readonly List<ProcessIdentity> identities = new();

        public void Dispose()
        {
            foreach (var identity in identities)
            {
                // Stop comes before Dispose, so the listening loop ends first.
                identity.Stop();
                identity.Dispose();
            }
            // The recursive delete also removes any marker files left behind.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Interlocked keeps ids distinct even if apps are made on two threads at once.
        /// </summary>
        private FakeApp NewApp() => new FakeApp(Interlocked.Increment(ref nextProcessId), dir);

        private ProcessIdentity NewIdentity()
        {
            var identity = new ProcessIdentity(NewApp(), new FileService());
            identities.Add(identity);
            return identity;
        }

        private (ProcessIdentity, BlockingCollection<string[]>) StartListening()
        {
            // The pipe's callback runs on another thread; the collection lets the test thread wait
            // for it.
            var received = new BlockingCollection<string[]>();
            var identity = NewIdentity();
            // StartAsync reports whether listening began.
            Assert.True(StartWithoutContext(identity, received.Add));
            return (identity, received);
        }

        /// <summary>
        /// StartAsync runs an async void loop, and xunit waits for async void work begun on the
        /// test's context before the test ends, so it starts with no context.
        /// </summary>
        internal static bool StartWithoutContext(ProcessIdentity identity, Action<string[]> receivedMessage)
        {
            // The test's context is saved, cleared for the call and put back in finally, so it
            // returns even if StartAsync throws.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return identity.StartAsync(receivedMessage);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>
        /// Waits at most 10 seconds, then throws, so a lost message fails the test rather than
        /// hanging it.
        /// </summary>
        private static string[] Next(BlockingCollection<string[]> received) =>
            received.TryTake(out var args, TimeSpan.FromSeconds(10)) ? args : throw new TimeoutException("No message arrived.");

        [Fact]
        public void ArgumentsSentByPipeClient_ReachStartAsyncCallbackAsTheSameList()
        {
            var (server, received) = StartListening();
            // Non-ASCII letters and an empty last entry check that the text and the number of
            // entries survive the trip.
            string[] args = ["--serverURL", "https://broker.example:8443", "--userName", "Ünal Öz", ""];

            // A bare pipe client with a fresh app sends straight to the server's pipe name.
            Assert.True(new NamedPipeClient(NewApp()).SendMessage(server.PipeName, args));

            Assert.Equal(args, Next(received));
        }

        [Fact]
        public void MarkerHoldsServerConnection_AndSendMessageFindsTheInstanceThatCanReuseIt()
        {
            var (owner, received) = StartListening();
            // The marker file's name is the owner's pipe name.
            var marker = Path.Combine(dir, owner.PipeName);
            var uri = new Uri("https://broker.example:8443/");
            var conn = new ServerConnection { ServerAddress = uri, PrimaryServer = new Uri("https://primary.example/"), Mid = "m1", UserName = "alice", DomainName = "CORP" };
            // FakeServer supplies only the address and the connection the marker stores.
            Assert.True(owner.SetServerConnectionInfo(FakeServer.Create(uri, conn)));

            // The marker must hold exactly one connection, with each field equal and Unattended
            // false.
            var loaded = Assert.Single(PidFile.LoadConnections(marker));
            Assert.Equal((conn.ServerAddress, conn.PrimaryServer, conn.Mid, conn.UserName, conn.DomainName, false),
                (loaded.ServerAddress, loaded.PrimaryServer, loaded.Mid, loaded.UserName, loaded.DomainName, loaded.Unattended));

            var sender = NewIdentity();
            string[] args = ["--serverURL", "https://broker.example:8443"];
            // Same address but a different user, so no running instance can reuse the connection
            // and the send reports false.
            Assert.False(sender.SendMessage(args, new ServerConnection { ServerAddress = uri, UserName = "bob" }, affinity: false));
            // Host, user and domain differ only in letter case, and the match still succeeds, so
            // those parts are compared without regard to case.
            Assert.True(sender.SendMessage(args, new ServerConnection { ServerAddress = new Uri("https://BROKER.example:8443"), UserName = "Alice", DomainName = "corp" }, affinity: false));
            Assert.Equal(args, Next(received));

            // An empty address removes the entry for server.Uri, and the rewrite leaves no stale bytes.
            Assert.True(owner.SetServerConnectionInfo(FakeServer.Create(uri, new ServerConnection())));
            // After an empty address is stored, the marker holds no connection.
            Assert.Empty(PidFile.LoadConnections(marker));

            // The marker of an instance that ended before it was read is not made again.
            var vanished = Path.Combine(dir, PidFile.PidFileNamePrefix + ".0.2");
            Assert.Empty(PidFile.LoadConnections(vanished));
            Assert.False(File.Exists(vanished));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StaleMarkerWhosePipeHasNoServer_IsDeleted_AndTheLiveInstanceGetsTheMessage(bool broadcast)
        {
            var (live, received) = StartListening();
            // ".0." sorts before the live marker's timestamp, so the stale one is tried first.
            var stale = Path.Combine(dir, PidFile.PidFileNamePrefix + ".0.1");
            // A stale marker: readable XML, but no pipe server behind it.
            File.WriteAllText(stale, "<Root />");
            var sender = NewIdentity();
            string[] args = ["--shutdown"];

            // Both the broadcast path and the affinity path must skip and delete the stale marker.
            if (broadcast)
            {
                sender.BroadcastMessage(args);
            }
            else
            {
                // No marker holds other.example, yet the call succeeds and the live instance gets
                // the message.
                Assert.True(sender.SendMessage(args, new ServerConnection { ServerAddress = new Uri("https://other.example") }, affinity: true));
            }

            Assert.Equal(args, Next(received));
            // The stale marker is deleted because its pipe had no server; the live one is kept.
            Assert.False(File.Exists(stale));
            Assert.True(File.Exists(Path.Combine(dir, live.PipeName)));
        }

        [Fact]
        public void InstanceHandlingAHandedOverLink_DoesNotSendItToItself_AndKeepsItsMarker()
        {
            var uri = new Uri("https://broker.example/");
            var conn = new ServerConnection { ServerAddress = uri };
            var received = new BlockingCollection<string[]>();
            var owner = NewIdentity();
            // As UseExistingHandler in the receiving instance: the link is offered to a running instance first.
            Assert.True(StartWithoutContext(owner, args => received.Add(owner.SendMessage(args, conn, affinity: true) ? null : args)));
            Assert.True(owner.SetServerConnectionInfo(FakeServer.Create(uri, conn)));
            var sender = NewIdentity();
            string[] link = ["evteto-view://broker.example/?useExisting=true"];

            // Two rounds check that the marker survives the first handover and that the second
            // link still reaches the owner.
            for (var i = 0; i < 2; i++)
            {
                Assert.True(sender.SendMessage(link, conn, affinity: true));
                Assert.Equal(link, Next(received));
                Assert.True(File.Exists(Path.Combine(dir, owner.PipeName)));
            }
        }

        /// <summary>IServer is large; only the two members the marker needs answer.</summary>
        public class FakeServer : DispatchProxy
        {
            /// <summary>
            /// Both fields are set by Create right after the proxy is made.
            /// </summary>
            private Uri uri;
            private IServerConnection connection;

            public static IServer Create(Uri uri, IServerConnection connection)
            {
                // DispatchProxy makes an IServer whose object derives from FakeServer, so the cast
                // through object reaches the fields.
                var server = Create<IServer, FakeServer>();
                var fake = (FakeServer)(object)server;
                fake.uri = uri;
                fake.connection = connection;
                return server;
            }

            /// <summary>
            /// Property reads arrive as get_ method names; any other member throws
            /// NotSupportedException, so a test fails if the marker code uses more of IServer.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                "get_Uri" => uri,
                "get_ServerConnection" => connection,
                _ => throw new NotSupportedException(method.Name),
            };
        }
    }
}
