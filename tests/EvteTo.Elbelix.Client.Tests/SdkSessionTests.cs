/*
 * Drives sign-in, entitlement lookup, launching and logout through the SDK's server wrapper
 * against the test broker, and asserts the exact events each step raises. Connect subscribes a
 * handler to each event of interest, and each handler appends a readable line to one list. After
 * connecting, Connect clears that list, so tests see only what follows. SignIn also submits a
 * Windows password made from the user name plus "-password", then clears the list again. Sessions
 * created along the way are collected in order, for calls such as Logoff.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using EvteTo.Elbelix.Client.SDK;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// Signing in, entitlements and sessions through the SDK's wrappers, on the stand-in broker
    /// (stubs/ElbelixSdkHost/broker.json: alice may launch the Office Desktop and Notepad).
    /// </summary>
    public class SdkSessionTests
    {
        /// <summary>
        /// The broker's failure message. It is expected both in AuthenticationFailed and as the
        /// error carried by the next AuthenticationRequired.
        /// </summary>
        private const string BadPassword = "Unknown user name or bad password.";

        /// <summary>
        /// The password API takes a SecureString, so the text is copied in one character at a time.
        /// </summary>
        private static SecureString Secret(string text)
        {
            var secret = new SecureString();
            foreach (char c in text)
                secret.AppendChar(c);
            return secret;
        }

        /// <summary>A connected server and the events it raised (cleared after Connect).</summary>
        private static (IElbelixServer Server, List<string> Events, List<IElbelixSession> Sessions) Connect(string url)
        {
            var server = ElbelixClient.Current().CreateElbelixServer(url);
            var events = new List<string>();
            var sessions = new List<IElbelixSession>();
            // The error is appended in parentheses only when present, as in
            // "AuthenticationRequired: WindowsPassword (Unknown user name or bad password.)".
            server.AuthenticationRequired.Handler += auth => events.Add($"AuthenticationRequired: {auth.AuthType}" + (auth.Error == null ? "" : $" ({auth.Error})"));
            server.Authenticating.Handler += _ => events.Add("Authenticating");
            server.AuthenticationFailed.Handler += message => events.Add("AuthenticationFailed: " + message);
            server.LoggedIn.Handler += _ => events.Add("LoggedIn");
            server.Loaded.Handler += _ => events.Add("Loaded");
            server.Launching.Handler += item => events.Add("Launching: " + item.Id);
            server.LaunchFailed.Handler += message => events.Add("LaunchFailed: " + message);
            server.SessionCreated.Handler += session => { sessions.Add(session); events.Add("SessionCreated: " + session.Name); };
            server.SessionConnected.Handler += _ => events.Add("SessionConnected");
            server.SessionEnded.Handler += session => events.Add("SessionEnded: " + session.Name);
            server.LoggedOut.Handler += _ => events.Add("LoggedOut");
            Assert.True(server.Connect());
            // This also clears the first AuthenticationRequired that Connect raises, so the lists
            // in the tests start at the next step.
            events.Clear();
            return (server, events, sessions);
        }

        private static (IElbelixServer Server, List<string> Events, List<IElbelixSession> Sessions) SignIn(string user)
        {
            var connection = Connect("https://broker.example.test");
            // True means only that the submission was accepted: the wrong-password test gets true
            // as well. Success shows in the events and in IsLoggedIn.
            Assert.True(connection.Server.SubmitWindowsPassword(user, Secret(user + "-password"), "EXAMPLE"));
            connection.Events.Clear();
            return connection;
        }

        [Fact]
        public void WrongPasswordFailsWithAMessageAndAsksAgain_TheRightOneSignsIn()
        {
            var (server, events, _) = Connect("https://broker.example.test");

            // The call returns true even with the wrong password. The failure appears as
            // AuthenticationFailed followed by a new password request carrying the error.
            Assert.True(server.SubmitWindowsPassword("alice", Secret("bob-password"), "EXAMPLE"));
            Assert.Equal(new[] { "Authenticating", "AuthenticationFailed: " + BadPassword, $"AuthenticationRequired: WindowsPassword ({BadPassword})" }, events);
            Assert.False(server.IsLoggedIn);

            events.Clear();
            // The domain is given in lower case here, and the signed-in name reports it in upper
            // case.
            Assert.True(server.SubmitWindowsPassword("alice", Secret("alice-password"), "example"));
            Assert.Equal(new[] { "Authenticating", "LoggedIn", "Loaded" }, events);
            Assert.True(server.IsLoggedIn);
            Assert.Equal("EXAMPLE\\alice", server.SignedInUser);
        }

        [Fact]
        public void DisclaimerServerAsksForTheDisclaimerBeforeThePassword_WhichCannotBeSkipped()
        {
            // This server's first step is a disclaimer, and a password is refused (false) while
            // that step is pending.
            var server = ElbelixClient.Current().CreateElbelixServer("https://secure.example.test");
            var steps = new List<IElbelixAuthentication>();
            server.AuthenticationRequired.Handler += steps.Add;

            Assert.True(server.Connect());
            var disclaimer = Assert.Single(steps);
            Assert.Equal(ElbelixAuthType.Disclaimer, disclaimer.AuthType);
            Assert.Equal("This system is for authorized use only.", disclaimer.Parameters[ElbelixAuthParamNames.Disclaimer]);
            Assert.False(server.SubmitWindowsPassword("alice", Secret("alice-password"), "EXAMPLE"));

            // ContinueAuthentication accepts the disclaimer and moves on to the password step. A
            // second call returns false because the pending step is now the password, which still
            // leaves the user signed out.
            Assert.True(server.ContinueAuthentication());
            Assert.Equal(ElbelixAuthType.WindowsPassword, steps.Last().AuthType);
            Assert.False(server.ContinueAuthentication());
            Assert.False(server.IsLoggedIn);
        }

        [Fact]
        public void EntitlementsAreThoseOfTheSignedInUser()
        {
            var alice = SignIn("alice").Server.GetEntitlements();
            // Entitlements come back in the broker's order; the desktop defaults to Blast and the
            // application to RDP.
            Assert.Equal(new[] { "desktop-office", "app-notepad" }, alice.Select(e => e.Id));
            Assert.Equal(new[] { "Office Desktop", "Notepad" }, alice.Select(e => e.Name));
            Assert.Equal(new[] { true, false }, alice.Select(e => e.IsDesktop));
            Assert.Equal(new[] { ElbelixProtocol.Blast, ElbelixProtocol.RDP }, alice.Select(e => e.DefaultProtocol));

            // A separate sign-in, with a new server object; the second user is granted only the
            // desktop.
            var bob = SignIn("bob").Server.GetEntitlements();
            Assert.Equal("desktop-office", Assert.Single(bob).Id);
        }

        [Fact]
        public void LaunchedDesktopAndApplicationRunUntilLoggedOff_OrUntilTheServerLogsOut()
        {
            var (server, events, sessions) = SignIn("alice");

            // The lookup accepts an id here and a display name on the next line: "Notepad"
            // resolves to app-notepad.
            Assert.True(server.Launch(server.LookupEntitlement("desktop-office")));
            Assert.True(server.Launch(server.LookupEntitlement("Notepad")));
            Assert.Equal(new[]
            {
                "Launching: desktop-office", "SessionCreated: Office Desktop", "SessionConnected",
                "Launching: app-notepad", "SessionCreated: Notepad", "SessionConnected",
            }, events);
            Assert.True(sessions[0].IsDesktop);
            Assert.True(sessions[1].IsApplication);
            Assert.Equal(ElbelixProtocol.RDP, sessions[1].Protocol);

            events.Clear();
            // Logoff ends only that session; no LoggedOut is raised.
            sessions[0].Logoff();
            Assert.Equal(new[] { "SessionEnded: Office Desktop" }, events);

            events.Clear();
            // Disconnect ends the remaining session before LoggedOut, and afterwards the server
            // lists no entitlements.
            Assert.True(server.Disconnect());
            Assert.Equal(new[] { "SessionEnded: Notepad", "LoggedOut" }, events);
            Assert.Empty(server.GetEntitlements());
        }

        [Fact]
        public void AnUnknownEntitlementFailsToLaunch()
        {
            var (server, events, sessions) = SignIn("alice");

            // RequireEntitlement gives an entitlement for an id the broker does not grant. The
            // launch returns false, raises a single LaunchFailed and creates no session.
            Assert.False(server.Launch(server.RequireEntitlement("desktop-unknown", "Unknown Desktop", ElbelixEntitlementType.Desktop)));
            Assert.Equal("LaunchFailed: Unable to launch Unknown Desktop: the user is not entitled to it.", Assert.Single(events));
            Assert.Empty(sessions);
        }
    }
}
