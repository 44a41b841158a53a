/*
 * Checks how the SDK's wrappers connect to servers and how the updater reports the end of an
 * install. CreateServer logs each connection and authentication event into a list, so a test can
 * compare the order in which Connect and Disconnect raise them. The updater test calls the private
 * native callback by reflection with two event values, and expects InstallResult to report true
 * and then false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EvteTo.Elbelix.Client.SDK;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The SDK's own wrappers, on the stand-in of the native client library and its broker
    /// (stubs/ElbelixSdkHost, servers listed in its broker.json).
    /// </summary>
    public class SdkTests
    {
        private static (IElbelixServer Server, List<string> Events) CreateServer(string url)
        {
            var server = ElbelixClient.Current().CreateElbelixServer(url);
            var events = new List<string>();
            server.Connecting.Handler += _ => events.Add("Connecting");
            server.Connected.Handler += _ => events.Add("Connected");
            server.ConnectionFailed.Handler += message => events.Add("ConnectionFailed: " + message);
            server.AuthenticationRequired.Handler += auth => events.Add("AuthenticationRequired: " + auth.AuthType);
            server.LoggedOut.Handler += _ => events.Add("LoggedOut");
            return (server, events);
        }

        [Fact]
        public void ListedServerConnectsAndAsksForAuthentication_AndDisconnectEndsTheConnection()
        {
            var (server, events) = CreateServer("https://broker.example.test");

            Assert.True(server.Connect());
            // A server listed for the test broker connects and asks for a Windows password, all
            // before Connect returns.
            Assert.Equal(new[] { "Connecting", "Connected", "AuthenticationRequired: " + ElbelixAuthType.WindowsPassword }, events);

            events.Clear();
            Assert.True(server.Disconnect());
            // Contains rather than Equal: LoggedOut is the only event required among those
            // Disconnect raises.
            Assert.Contains("LoggedOut", events);
        }

        [Fact]
        public void UnlistedServerFailsToConnectWithItsMessage()
        {
            var (server, events) = CreateServer("https://unknown.example.test");

            Assert.False(server.Connect());
            // A single event means that not even Connecting is raised for an unlisted server.
            var failure = Assert.Single(events);
            Assert.StartsWith("ConnectionFailed: ", failure);
            Assert.Contains("unknown.example.test", failure);
        }

        [Fact]
        public void UpdaterTellsWhetherTheInstallSucceeded()
        {
            var updater = ElbelixClientUpdater.Current();
            var results = new List<bool>();
            // The handler is kept in a variable so the same delegate can be removed afterwards.
            ElbelixEventHandler<bool> handler = results.Add;
            updater.InstallResult.Handler += handler;

            // as the native update manager calls back at the end of an install
            var callback = typeof(ElbelixClientUpdater).GetMethod("OnEventCallback", BindingFlags.NonPublic | BindingFlags.Instance);
            // The event enum is taken from the callback's second parameter, so the test names no
            // native type.
            var events = callback.GetParameters()[1].ParameterType;
            // Only the event value varies; the other arguments are null or zero.
            callback.Invoke(updater, [null, Enum.Parse(events, "CDS_EVENT_INSTALL_COMPLETE"), null, 0UL, null]);
            callback.Invoke(updater, [null, Enum.Parse(events, "CDS_EVENT_INSTALL_FAILED"), null, 0UL, null]);
            updater.InstallResult.Handler -= handler;

            Assert.Equal([true, false], results);
        }
    }
}
