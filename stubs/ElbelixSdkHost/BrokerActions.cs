/*
 * Stand-in for the native client library: the broker actions the SDK's server wrapper asks for
 * (sign-in submissions, entitlement lookup, launch and desktop operations). Written from the SDK's
 * callers only. A submission answers the server's current auth step: the broker checks it against
 * its data file (HostBroker.cs) and raises Authenticating, then the next step (or LoggedIn), or
 * AuthenticationFailed with a message and the same step again. A launch of one of the user's
 * entitlements raises Launching, SessionCreated and SessionConnected and keeps a session record,
 * with remotable content and the client's USB devices and drives, on the server until the session
 * is logged off, reset, restarted or disconnected, or the server logs out (SessionEnded); any other
 * item raises LaunchFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SDK
{
    internal static unsafe partial class HostBroker
    {
        // ---- entitlements -------------------------------------------------------------------

        /// <summary>The launch items the broker listed for this server's user (none before sign-in).</summary>
        public static List<HostObject> GetEntitlements(HostObject server)
        {
            return server.Get<List<HostObject>>("Entitlements") ?? new List<HostObject>();
        }

        /// <summary>The launch item with this id, else the one with this name; null if none.</summary>
        public static HostObject LookupEntitlement(HostObject server, string idOrName)
        {
            if (idOrName == null)
                return null;
            List<HostObject> items = GetEntitlements(server);
            return items.Find(item => item.Get<string>("Id") == idOrName) ?? items.Find(item => item.Get<string>("Name") == idOrName);
        }

        /// <summary>The launch item with this id; made and added to the server's list when there is none.</summary>
        public static HostObject RequireEntitlement(HostObject server, string id, string name, int type)
        {
            HostObject item = id == null ? null : GetEntitlements(server).Find(candidate => candidate.Get<string>("Id") == id);
            if (item != null || id == null)
                return item;
            item = HostTable.Create("LaunchItem", server);
            item.Set("Id", id);
            item.Set("Name", name ?? id);
            item.Set("Type", type == (int)ElbelixEntitlementType.Application ? "application" : "desktop");
            // The server's list holds one block, so the item lives as long as the list entry.
            var blocks = server.Get("EntitlementBlocks", new List<System.IntPtr>());
            blocks.Add((System.IntPtr)HostTable.NewBlock<NativeTypes.SizedBlock16AN>(item));
            server.Set("EntitlementBlocks", blocks);
            var items = new List<HostObject>(GetEntitlements(server)) { item };
            server.Set("Entitlements", items);
            return item;
        }

        // ---- launch and sessions ---------------------------------------------------------------

        /// <summary>
        /// For a signed-in server: an item the user is entitled to raises Launching with the item,
        /// then SessionCreated with a new session record and SessionConnected; any other raises LaunchFailed.
        /// </summary>
        public static bool Launch(HostObject server, HostObject item)
        {
            if (item == null || !server.Get<bool>("LoggedIn"))
                return false;
            string id = item.Get<string>("Id");
            server.Set("LaunchRequested", id);
            BrokerUser user = server.Get<BrokerUser>("User");
            if (user == null || !user.Entitlements.Contains(id))
            {
                server.Set("LaunchingFailed", true);
                NativeMethods.RaiseServerEvent(server, HzEvent.EventLaunchFailed, $"Unable to launch {item.Get<string>("Name")}: the user is not entitled to it.");
                return false;
            }
            server.Set("PendingLaunch", true);
            WrapperHostData.RaiseWithPayload<NativeTypes.SizedBlock16AN>(server, HzEvent.EventLaunching, item);
            // The record's own block keeps the session while the server lists it.
            HostObject session = HostTable.Create("Session", server);
            session.Set("Record", (IntPtr)HostTable.NewBlock<NativeTypes.SizedBlock16AQ>(session));
            int number = server.Get<int>("SessionCount") + 1;
            server.Set("SessionCount", number);
            session.Set("Id", $"{id}/session-{number}");
            session.Set("ItemId", id);
            session.Set("Name", item.Get<string>("Name"));
            session.Set("Type", item.Get<string>("Type"));
            session.Set("Protocol", (HzProtocol)item.Get("DefaultProtocol", (int)HzProtocol.Blast));
            // A connected desktop or application shows remote content.
            session.Set("HasRemotableContent", true);
            // The client's USB devices and drives, unshared, which the session can redirect now.
            BrokerClient client = server.Get<BrokerData>("Broker").Client;
            session.Set("UsbDevices", client.UsbDevices.ConvertAll(device => SessionDevice(session, "UsbDevice",
                ("Name", device.Name), ("Vid", device.Vid), ("Pid", device.Pid), ("Id", (long)client.UsbDevices.IndexOf(device) + 1), ("State", (int)ElbelixUsbDeviceState.Unshared))));
            session.Set("StorageDrives", client.Drives.ConvertAll(drive => SessionDevice(session, "StorageDrive",
                ("Name", drive.Name), ("Description", drive.Description), ("State", (int)ElbelixStorageDriveState.Unshared))));
            session.Set("UsbState", HzUsbSessionState.Ready);
            session.Set("StorageDriveState", HzStorageDriveSessionState.Ready);
            item.Set("SessionId", session.Get<string>("Id"));
            var sessions = server.Get("Sessions", new List<HostObject>());
            sessions.Add(session);
            server.Set("Sessions", sessions);
            server.Set("PendingLaunch", false);
            WrapperHostData.RaiseWithPayload<NativeTypes.SizedBlock16AQ>(server, HzEvent.EventSessionCreated, session);
            NativeMethods.RaiseServerEvent(server, HzEvent.EventSessionConnected);
            NativeMethods.PostSessionEvent(session, HzEvent.EventSessionConnected);
            return true;
        }

        /// <summary>A device of session with these values; its record block keeps it while the session lives.</summary>
        private static HostObject SessionDevice(HostObject session, string kind, params (string Key, object Value)[] values)
        {
            HostObject device = HostTable.Create(kind, session);
            foreach ((string key, object value) in values)
                device.Set(key, value);
            device.Set("Record", (IntPtr)HostTable.NewBlock<NativeTypes.SizedBlock16AS>(device));
            return device;
        }

        /// <summary>A session logged off, reset, restarted or disconnected from inside: its record ends.</summary>
        public static void EndSession(HostObject session, string reason = LoggedOff)
        {
            if (session?.Owner is HostObject server)
                EndSessions(server, candidate => candidate == session, reason);
        }

        private const string LoggedOff = "The session was logged off.";

        /// <summary>
        /// Ends the server's session records that match: each raises its session's Disconnected
        /// with reason, then SessionEnded with the session.
        /// </summary>
        internal static void EndSessions(HostObject server, Predicate<HostObject> match, string reason = LoggedOff)
        {
            List<HostObject> sessions = server.Get("Sessions", new List<HostObject>());
            foreach (HostObject session in sessions.FindAll(match))
            {
                sessions.Remove(session);
                NativeMethods.WithUtf8(reason, (text, size) => NativeMethods.RaiseSessionEvent(session, HzEvent.EventSessionDisconnected, (void*)text, size));
                WrapperHostData.RaiseWithPayload<NativeTypes.SizedBlock16AQ>(server, HzEvent.EventSessionEnded, session);
                foreach (HostObject device in session.Get("UsbDevices", new List<HostObject>()).Concat(session.Get("StorageDrives", new List<HostObject>())))
                    HostTable.ReleaseBlock((void*)device.Get<IntPtr>("Record"));
                HostTable.ReleaseBlock((void*)session.Get<IntPtr>("Record"));
            }
        }

        public static bool PreLaunch(HostObject server, HostObject item)
        {
            if (item == null || !server.Get<bool>("LoggedIn"))
                return false;
            server.Set("PreLaunchRequested", item.Get<string>("Id"));
            return true;
        }

        // ---- desktop operations: accepted for a listed item of a signed-in server; all but
        // LogoffDesktopAndReconnect end the item's sessions -------------------------------------------

        public static bool LogoffDesktop(HostObject server, string idOrName) => Record(server, "LogoffDesktop", idOrName, true);
        public static bool LogoffDesktopAndReconnect(HostObject server, string idOrName) => Record(server, "LogoffDesktopAndReconnect", idOrName, false);
        public static bool ResetDesktop(HostObject server, string idOrName) => Record(server, "ResetDesktop", idOrName, true);
        public static bool RestartDesktop(HostObject server, string idOrName) => Record(server, "RestartDesktop", idOrName, true);
        public static bool ResetAppSession(HostObject server, string idOrName) => Record(server, "ResetAppSession", idOrName, true);

        private static bool Record(HostObject server, string action, string idOrName, bool endSessions)
        {
            HostObject item = LookupEntitlement(server, idOrName);
            if (item == null || !server.Get<bool>("LoggedIn"))
                return false;
            string id = item.Get<string>("Id");
            server.Set(action + "Requested", id);
            if (endSessions)
                EndSessions(server, session => session.Get<string>("ItemId") == id);
            return true;
        }

        // ---- sign-in submissions: checked against the broker's data (never recorded: the secret) ----

        public static bool UnlockDesktop(HostObject server, string session, string ticket, string secret)
        {
            server.Set("UnlockDesktopRequested", session);
            return session != null && secret != null;
        }

        private const string BadPassword = "Unknown user name or bad password.";

        public static bool SubmitAnonymousLogin(HostObject server, string user) => Submit(server, user, data => null, ElbelixAuthType.Anonymous);
        public static bool SubmitKioskWindowsPassword(HostObject server, string user, string password, string domain) => SubmitWindowsPassword(server, user, password, domain);

        public static bool SubmitWindowsPassword(HostObject server, string user, string password, string domain) => Submit(server, user, data =>
        {
            BrokerUser match = FindUser(data, user, domain);
            return match == null || match.Password != password ? BadPassword : SignIn(server, match);
        }, ElbelixAuthType.WindowsPassword);

        /// <summary>An expired password: the user's old one, and the new one twice.</summary>
        public static bool SubmitWindowsPasswordChange(HostObject server, string user, string oldPassword, string newPassword, string confirmPassword) => Submit(server, user, data =>
        {
            BrokerUser match = FindUser(data, user, null);
            if (match == null || match.Password != oldPassword)
                return BadPassword;
            if (string.IsNullOrEmpty(newPassword) || newPassword != confirmPassword)
                return "The new passwords are empty or do not match.";
            match.Password = newPassword;
            return SignIn(server, match);
        }, ElbelixAuthType.WindowsPasswordExpired);

        public static bool SubmitSecurIdPasscode(HostObject server, string user, string passcode) => Submit(server, user, data =>
        {
            BrokerUser match = FindUser(data, user, null);
            return match == null || match.Passcode == null || match.Passcode != passcode ? "Access denied: the user name or passcode is not valid." : SignIn(server, match);
        }, ElbelixAuthType.SecurIdPasscode);

        public static bool SubmitSecurIdNextTokencode(HostObject server, string tokencode) =>
            Submit(server, null, data => string.IsNullOrEmpty(tokencode) ? "Enter the next tokencode." : null, ElbelixAuthType.SecurIdNextTokencode);

        public static bool SubmitSecurIdPinChange(HostObject server, string newPin, string confirmPin) =>
            Submit(server, null, data => string.IsNullOrEmpty(newPin) || newPin != confirmPin ? "The new PINs are empty or do not match." : null, ElbelixAuthType.SecurIdPinChange);

        /// <summary>No smart card reader is attached to this host.</summary>
        public static bool SubmitSmartCardAuth(HostObject server, string pin, string usernameHint) =>
            Submit(server, usernameHint, data => "No smart card was found.", ElbelixAuthType.CertAuth, ElbelixAuthType.X509Certificate);

        /// <summary>The broker's data names no identity provider: an OAuth step always fails.</summary>
        public static bool RequestAuthUrl(HostObject server, string redirectUrl, string tenantDomain) =>
            Submit(server, null, data => NoIdentityProvider, ElbelixAuthType.OAuthCode);

        public static bool SubmitOAuthCode(HostObject server, string code, string tenantDomain, string redirectUri, int version) =>
            Submit(server, null, data => NoIdentityProvider, ElbelixAuthType.OAuthCode);

        public static bool SubmitOAuthRefreshToken(HostObject server, string token, string tenantDomain) =>
            Submit(server, null, data => NoIdentityProvider, ElbelixAuthType.OAuthCode, ElbelixAuthType.OAuthRefreshToken);

        private const string NoIdentityProvider = "No identity provider is configured for this server.";

        /// <summary>The listed user of this name (and domain, when one is given); null if none.</summary>
        private static BrokerUser FindUser(BrokerData data, string user, string domain) => data.Users.Find(candidate =>
            string.Equals(candidate.Name, user, StringComparison.OrdinalIgnoreCase)
            && (string.IsNullOrEmpty(domain) || string.Equals(candidate.Domain, domain, StringComparison.OrdinalIgnoreCase)));

        /// <summary>Makes user the server's signed-in user; null, as a successful check returns.</summary>
        private static string SignIn(HostObject server, BrokerUser user)
        {
            server.Set("User", user);
            server.Set("SignedInUser", string.IsNullOrEmpty(user.Domain) ? user.Name : user.Domain + "\\" + user.Name);
            server.Set("SignedInUserName", user.Name);
            server.Set("LastDomain", user.Domain);
            return null;
        }

        /// <summary>
        /// Answers the current auth step, which must be one of steps: Authenticating, then check
        /// (null when good, else the failure's message) decides between the next step and
        /// AuthenticationFailed followed by the same step with that message.
        /// </summary>
        private static bool Submit(HostObject server, string user, Func<BrokerData, string> check, params ElbelixAuthType[] steps)
        {
            if (!server.Get<bool>("Connected") || server.Get<bool>("LoggedIn") || Array.IndexOf(steps, CurrentStep(server)) < 0)
                return false;
            if (user != null)
                server.Set("LastUser", user);
            NativeMethods.RaiseServerEvent(server, HzEvent.EventAuthenticating);
            int index = server.Get<int>("AuthStep");
            string error = check(server.Get<BrokerData>("Broker"));
            if (error == null)
                return RequireAuthStep(server, index + 1, null);
            NativeMethods.RaiseServerEvent(server, HzEvent.EventAuthenticationFailed, error);
            return RequireAuthStep(server, index, error);
        }
    }
}
