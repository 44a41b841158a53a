/*
 * Checks that Preference stores servers, their desktops and farms, and global settings in its text
 * file, by opening a second Preference on the same path and reading the values back. Each test
 * gets its own temporary directory, deleted in Dispose. Each Open builds a Preference whose group
 * policies come from an empty FakeRegistry. Server changes reach the file through SaveServer or
 * RemoveServer. The global setters leave async void writes running, so tests install PendingWrites
 * as the synchronization context and wait on WaitForIdle before rereading. The static constructor
 * replaces the lock factory before any Preference is made.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.Preferences.Factories;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    public class PreferenceTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets a directory of
        /// its own and never sees another test's file.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("prefs").FullName;
        private string FilePath => Path.Combine(dir, "prefs.txt");

        /// <summary>
        /// A static constructor runs before the first instance is created, so the replacement is in
        /// place before any Open call. The lambda ignores the name, so each call gets a separate
        /// unnamed semaphore.
        /// </summary>
        static PreferenceTests()
        {
            // Named semaphores are Windows-only, and one process needs no lock across processes:
            // an unnamed semaphore stands in, and the lock file still orders the reads and writes.
            PreferenceFile.CreateAccessLock = name => new Semaphore(1, 1);
        }

        /// <summary>
        /// The recursive delete removes the preference file and anything else written under the
        /// directory.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Each call builds a fresh Preference over a new, empty FakeRegistry. A second Open
        /// therefore knows only what reached the file, not what the first instance holds in memory.
        /// </summary>
        private Preference Open() => new Preference(FilePath, new GroupPolicies(new GroupPolicyFactory(new FakeRegistry())));

        [Fact]
        public void ServersRecentEntriesAndSettingsReadBackFromFile_WithFakeNamedSemaphore()
        {
            // The server, desktop and farm values are held in memory until SaveServer writes them,
            // unlike the global setters further down.
            var preference = Open();
            var server = preference.LoadServer(new Uri("https://broker.example:8443"));
            server.LastUsername = "alice";
            var desktop = server.GetDesktop("desktop-1");
            desktop.DesktopLayout = DesktopLayout.WindowSmall;
            desktop.SelectedMonitors = [0, 2];
            desktop.Protocol = RemoteProtocol.Blast;
            server.GetFarm("farm-1").SetMultiSessionEnabled("app-1", true);
            preference.SaveServer(server);
            // The second server is saved after the first, and the reread expects it to be listed
            // first.
            preference.SaveServer(preference.LoadServer(new Uri("https://second.example")));

            // The context is installed only now, so WaitForIdle counts just the async void writes
            // that the three setters below start.
            var writes = new PendingWrites();
            SynchronizationContext.SetSynchronizationContext(writes);
            preference.CertificateVerification = CertificateVerifyMode.Insecure;
            preference.AppSelectedMonitors = [1];
            preference.AppReconnectBehavior = ApplicationReconnectBehavior.Never;
            // WaitForIdle returns false after ten seconds if any write is still counted, which
            // fails the test before a half-written file is reread.
            Assert.True(writes.WaitForIdle());

            var reread = Open();
            Assert.Equal(["second.example", "broker.example"], reread.Servers.Select(s => s.Uri.Host));
            var readServer = reread.FindServer(new Uri("https://broker.example:8443"));
            Assert.Equal("alice", readServer.LastUsername);
            var readDesktop = readServer.Desktops.Single();
            Assert.Equal("desktop-1", readDesktop.Id);
            Assert.Equal(DesktopLayout.WindowSmall, readDesktop.DesktopLayout);
            Assert.Equal([0, 2], readDesktop.SelectedMonitors);
            Assert.Equal(RemoteProtocol.Blast, readDesktop.Protocol);
            Assert.True(readServer.GetFarm("farm-1").GetMultiSessionEnabled("app-1"));
            // An application with no stored setting reads back as null, not false, so "never set"
            // stays distinct from "disabled".
            Assert.Null(readServer.GetFarm("farm-1").GetMultiSessionEnabled("app-2"));
            Assert.Equal(CertificateVerifyMode.Insecure, reread.CertificateVerification);
            Assert.Equal([1], reread.AppSelectedMonitors);
            Assert.Equal(ApplicationReconnectBehavior.Never, reread.AppReconnectBehavior);

            // RemoveServer on the first instance writes through: a fresh Open sees only the
            // remaining server.
            preference.RemoveServer(new Uri("https://second.example"));
            Assert.Equal(["broker.example"], Open().Servers.Select(s => s.Uri.Host));
        }

        [Fact]
        public void ACloneSetWhileTheOriginalsWriteIsPendingKeepsBothChanges_WithFakeNamedSemaphore()
        {
            // The context is set before Open and Clone, so the writes that both instances start
            // are counted by WaitForIdle.
            var writes = new PendingWrites();
            SynchronizationContext.SetSynchronizationContext(writes);
            var preference = Open();
            var clone = preference.Clone();

            // The original's background write waits for the lock that this thread holds, so it is
            // still pending when the clone's setter runs.
            var locker = typeof(Preference).GetField("locker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(preference);
            // The lock object is read from the private field locker by reflection. Both setters
            // run while this thread holds it, so the original's write is still pending when the
            // clone sets its value.
            lock (locker)
            {
                preference.CertificateVerification = CertificateVerifyMode.Insecure;
                clone.AppReconnectBehavior = ApplicationReconnectBehavior.Never;
            }
            // This wait comes after the lock is released. Waiting inside the block would keep the
            // original's write from finishing until the ten-second timeout.
            Assert.True(writes.WaitForIdle());

            var reread = Open();
            // Each value was set on a different instance, so both must have reached the file
            // without one write replacing the other.
            Assert.Equal(CertificateVerifyMode.Insecure, reread.CertificateVerification);
            Assert.Equal(ApplicationReconnectBehavior.Never, reread.AppReconnectBehavior);
        }

        [Fact]
        public void ProtocolCertModeTakesPolicyBeforePreference_WithFakeNamedSemaphoreAndRegistry()
        {
            var registry = new FakeRegistry();
            // Each check gets a GroupPolicies built after the preceding registry.Set calls, over
            // the one shared FakeRegistry.
            GroupPolicies Policies() => new GroupPolicies(new GroupPolicyFactory(registry));
            var writes = new PendingWrites();
            SynchronizationContext.SetSynchronizationContext(writes);
            var preference = new Preference(FilePath, Policies());

            // With no policy and default preferences the mode is Thumbprint_and_PKI. Allowing an
            // SSL proxy relaxes it to Thumbprint_or_PKI, and an explicit ProtocolCertCheckMode
            // preference then decides the result.
            Assert.Equal(ProtocolConnectionCertCheckMode.Thumbprint_and_PKI, RemoteProtocolExtensions.GetProtocolCertMode(preference, Policies()));
            preference.SSLProxyAllowed = true;
            Assert.Equal(ProtocolConnectionCertCheckMode.Thumbprint_or_PKI, RemoteProtocolExtensions.GetProtocolCertMode(preference, Policies()));
            preference.ProtocolCertCheckMode = ProtocolConnectionCertCheckMode.PKI;
            Assert.Equal(ProtocolConnectionCertCheckMode.PKI, RemoteProtocolExtensions.GetProtocolCertMode(preference, Policies()));

            const string security = @"software\Policies\EvteTo, Inc.\EvteTo VDM\Client\Security";
            // With the proxy policy set to 0, the result returns to Thumbprint_and_PKI, even
            // though the preferences still allow the proxy and ask for PKI.
            registry.Set(RegistryHive.LocalMachine, security, "AllowConnectionViaAnSslProxy", 0);
            Assert.Equal(ProtocolConnectionCertCheckMode.Thumbprint_and_PKI, RemoteProtocolExtensions.GetProtocolCertMode(preference, Policies()));
            // The test expects a policy value of 1 to give Thumbprint_or_PKI, again ahead of the
            // PKI preference.
            registry.Set(RegistryHive.LocalMachine, security, "ProtocolConnectionCertCheckMode", 1);
            Assert.Equal(ProtocolConnectionCertCheckMode.Thumbprint_or_PKI, RemoteProtocolExtensions.GetProtocolCertMode(preference, Policies()));
            // The two setters above started writes; waiting lets them finish before Dispose
            // deletes the directory.
            Assert.True(writes.WaitForIdle());
        }

        [Fact]
        public void UnreadableFileReadsAsEmptyAndDefaultsApply_WithFakeNamedSemaphore()
        {
            // The content stops inside an attribute, so it cannot be parsed. Open must not throw:
            // it reads as no servers and the defaults Warn and Ask.
            File.WriteAllText(FilePath, "<Root><RecentServer serverName=");
            var preference = Open();

            Assert.Empty(preference.Servers);
            Assert.Equal(CertificateVerifyMode.Warn, preference.CertificateVerification);
            Assert.Equal(ApplicationReconnectBehavior.Ask, preference.AppReconnectBehavior);

            // Saving replaces the broken content with a readable file, as the fresh Open shows.
            preference.SaveServer(preference.LoadServer(new Uri("https://broker.example")));
            Assert.Equal(["broker.example"], Open().Servers.Select(s => s.Uri.Host));
        }
    }
}
