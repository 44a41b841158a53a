/*
 * Stand-in for the native client library: the broker actions the SDK's server wrapper asks for
 * (sign-in submissions, entitlement lookup, launch and desktop operations). Written from the SDK's
 * callers only. Each action here records the request on the server object and raises at most the
 * event the request itself implies; checking credentials against the broker's data and running the
 * launched session are the broker's part (HostBroker in the other host files).
 */
using System.Collections.Generic;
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

        // ---- launch ---------------------------------------------------------------------------

        /// <summary>Accepted for a listed item of a signed-in server; raises Launching with the item.</summary>
        public static bool Launch(HostObject server, HostObject item)
        {
            if (item == null || !server.Get<bool>("LoggedIn"))
                return false;
            server.Set("LaunchRequested", item.Get<string>("Id"));
            server.Set("PendingLaunch", true);
            NativeTypes.SizedBlock16AN* block = HostTable.NewBlock<NativeTypes.SizedBlock16AN>(item);
            try
            {
                NativeMethods.RaiseServerEvent(server, HzEvent.EventLaunching, block, (ulong)sizeof(NativeTypes.SizedBlock16AN));
            }
            finally
            {
                HostTable.ReleaseBlock(block);
            }
            return true;
        }

        public static bool PreLaunch(HostObject server, HostObject item)
        {
            if (item == null || !server.Get<bool>("LoggedIn"))
                return false;
            server.Set("PreLaunchRequested", item.Get<string>("Id"));
            return true;
        }

        // ---- desktop operations: accepted for a listed item of a signed-in server ----------------

        public static bool LogoffDesktop(HostObject server, string idOrName) => Record(server, "LogoffDesktop", idOrName);
        public static bool LogoffDesktopAndReconnect(HostObject server, string idOrName) => Record(server, "LogoffDesktopAndReconnect", idOrName);
        public static bool ResetDesktop(HostObject server, string idOrName) => Record(server, "ResetDesktop", idOrName);
        public static bool RestartDesktop(HostObject server, string idOrName) => Record(server, "RestartDesktop", idOrName);
        public static bool ResetAppSession(HostObject server, string idOrName) => Record(server, "ResetAppSession", idOrName);

        private static bool Record(HostObject server, string action, string idOrName)
        {
            HostObject item = LookupEntitlement(server, idOrName);
            if (item == null || !server.Get<bool>("LoggedIn"))
                return false;
            server.Set(action + "Requested", item.Get<string>("Id"));
            return true;
        }

        // ---- sign-in submissions: recorded (never the secret) and reported as Authenticating ------

        public static bool UnlockDesktop(HostObject server, string session, string ticket, string secret)
        {
            server.Set("UnlockDesktopRequested", session);
            return session != null && secret != null;
        }

        public static bool SubmitAnonymousLogin(HostObject server, string user) => Submit(server, "Anonymous", user);
        public static bool SubmitKioskWindowsPassword(HostObject server, string user, string password, string domain) => Submit(server, "KioskWindowsPassword", user, domain);
        public static bool SubmitWindowsPassword(HostObject server, string user, string password, string domain) => Submit(server, "WindowsPassword", user, domain);
        public static bool SubmitWindowsPasswordChange(HostObject server, string user, string oldPassword, string newPassword, string confirmPassword) => Submit(server, "WindowsPasswordChange", user);
        public static bool SubmitSecurIdPasscode(HostObject server, string user, string passcode) => Submit(server, "SecurIdPasscode", user);
        public static bool SubmitSecurIdNextTokencode(HostObject server, string tokencode) => Submit(server, "SecurIdNextTokencode", null);
        public static bool SubmitSecurIdPinChange(HostObject server, string newPin, string confirmPin) => Submit(server, "SecurIdPinChange", null);
        public static bool SubmitSmartCardAuth(HostObject server, string pin, string usernameHint) => Submit(server, "SmartCard", usernameHint);
        public static bool RequestAuthUrl(HostObject server, string redirectUrl, string tenantDomain) => Submit(server, "OAuthUrlRequest", null, tenantDomain);
        public static bool SubmitOAuthCode(HostObject server, string code, string tenantDomain, string redirectUri, int version) => Submit(server, "OAuthCode", null, tenantDomain);
        public static bool SubmitOAuthRefreshToken(HostObject server, string token, string tenantDomain) => Submit(server, "OAuthRefreshToken", null, tenantDomain);

        private static bool Submit(HostObject server, string authType, string user, string domain = null)
        {
            server.Set("SubmittedAuthType", authType);
            server.Set("SubmittedUser", user);
            server.Set("SubmittedDomain", domain);
            NativeMethods.RaiseServerEvent(server, HzEvent.EventAuthenticating);
            return true;
        }
    }
}
