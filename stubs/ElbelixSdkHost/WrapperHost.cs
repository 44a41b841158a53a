/*
 * Stand-in for the native client library: the entry points behind the SDK wrapper members that
 * the wrappers' interfaces declare (server settings and actions, session, launch item, remote
 * context, USB device, running application, logger). Written from the SDK's callers only. Each
 * works on the HostObject behind the pointer it is given: getters read the stored value (with a
 * default where the object has none), setters store it, actions record their effect; what needs
 * the broker goes to HostBroker. Strings handed out are UTF-8 owned by the object; arrays and
 * blocks handed out stay valid until the next call of the same function on the same object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    internal static unsafe partial class NativeMethods
    {
        /// <summary>Goes on with a connection that a certificate error held back.</summary>
        public static bool Connection_Proceed(ConnectionHandle connection) => connection?.Proceed?.Invoke() ?? false;

        // ---- server settings: stored on the server object -------------------------------------

        public static sbyte* GetUrl(Server* server) { HostObject obj = HostTable.Get(server); return obj.Utf8(obj.Get<string>("Url")); }
        public static sbyte* GetName(Server* server) { HostObject obj = HostTable.Get(server); return obj.Utf8(obj.Get<string>("Name", obj.Get<string>("Url"))); }
        public static sbyte* GetGuid(Server* server) { HostObject obj = HostTable.Get(server); return obj.Utf8(obj.Get<string>("Guid")); }
        public static void SetGuid(Server* server, string value) => HostTable.Get(server).Set("Guid", value);
        public static sbyte* GetEffectiveUrl(Server* server) { HostObject obj = HostTable.Get(server); return obj.Utf8(obj.Get<string>("EffectiveUrl", obj.Get<string>("Url"))); }
        public static bool IsAnonymousLoginEnabled(Server* server) => HostTable.Get(server).Get<bool>("AnonymousLoginEnabled");
        public static void SetAnonymousLoginEnabled(Server* server, bool value) => HostTable.Get(server).Set("AnonymousLoginEnabled", value);
        public static bool IsHideServerInfo(Server* server) => HostTable.Get(server).Get<bool>("HideServerInfo");
        public static bool IsAzureActiveDirectoryLoginVADCEnabled(Server* server) => HostTable.Get(server).Get<bool>("AzureActiveDirectoryLoginVADCEnabled");
        public static void SetAzureActiveDirectoryLoginVADCEnabled(Server* server, bool value) => HostTable.Get(server).Set("AzureActiveDirectoryLoginVADCEnabled", value);
        public static void SetAzureActiveDirectoryClientId(Server* server, string value) => HostTable.Get(server).Set("AzureActiveDirectoryClientId", value);
        public static void SetAzureActiveDirectoryDeviceResourceUriPrefix(Server* server, string value) => HostTable.Get(server).Set("AzureActiveDirectoryDeviceResourceUriPrefix", value);
        public static bool IsAzureActiveDirectoryLoginVADCAlwaysPrompt(Server* server) => HostTable.Get(server).Get<bool>("AzureActiveDirectoryLoginVADCAlwaysPrompt");
        public static void SetAzureActiveDirectoryLoginVADCAlwaysPrompt(Server* server, bool value) => HostTable.Get(server).Set("AzureActiveDirectoryLoginVADCAlwaysPrompt", value);
        public static bool IsAzureActiveDirectoryLogin(Server* server) => HostTable.Get(server).Get<bool>("AzureActiveDirectoryLogin");
        public static void SetAzureActiveDirectoryLogin(Server* server, bool value) => HostTable.Get(server).Set("AzureActiveDirectoryLogin", value);
        public static bool IsLoginAsCurrentUserEnabled(Server* server) => HostTable.Get(server).Get<bool>("LoginAsCurrentUserEnabled");
        public static void SetLoginAsCurrentUserEnabled(Server* server, bool value) => HostTable.Get(server).Set("LoginAsCurrentUserEnabled", value);
        public static bool IsLastLoginAsCurrentUser(Server* server) => HostTable.Get(server).Get<bool>("LastLoginAsCurrentUser");
        public static bool IsAlwaysUseNTLM(Server* server) => HostTable.Get(server).Get<bool>("AlwaysUseNTLM");
        public static void SetAlwaysUseNTLM(Server* server, bool value) => HostTable.Get(server).Set("AlwaysUseNTLM", value);
        public static bool IsAllowFallBackToNTLM(Server* server) => HostTable.Get(server).Get<bool>("AllowFallBackToNTLM");
        public static void SetAllowFallBackToNTLM(Server* server, bool value) => HostTable.Get(server).Set("AllowFallBackToNTLM", value);
        public static void SetClientMachinePrincipal(Server* server, string value) => HostTable.Get(server).Set("ClientMachinePrincipal", value);
        public static void SetSamlArtifact(Server* server, string value) => HostTable.Get(server).Set("SamlArtifact", value);
        public static int GetPromptTimeBeforeIdleTimeout(Server* server) => HostTable.Get(server).Get<int>("PromptTimeBeforeIdleTimeout");
        public static void SetPromptTimeBeforeIdleTimeout(Server* server, int value) => HostTable.Get(server).Set("PromptTimeBeforeIdleTimeout", value);
        public static bool IsListSmartCardCertsOnly(Server* server) => HostTable.Get(server).Get<bool>("ListSmartCardCertsOnly");
        public static void SetListSmartCardCertsOnly(Server* server, bool value) => HostTable.Get(server).Set("ListSmartCardCertsOnly", value);
        public static bool IsSmartCardSSOEnabled(Server* server) => HostTable.Get(server).Get<bool>("EnableSmartCardSSO");
        public static void SetSmartCardSSOEnabled(Server* server, bool value) => HostTable.Get(server).Set("EnableSmartCardSSO", value);
        public static bool IsUsbRedirectionEnabled(Server* server) => HostTable.Get(server).Get<bool>("UsbRedirectionEnabled");
        public static void SetUsbRedirectionEnabled(Server* server, bool value) => HostTable.Get(server).Set("UsbRedirectionEnabled", value);
        public static sbyte* GetWorkspaceOneHostname(Server* server) { HostObject obj = HostTable.Get(server); return obj.Utf8(obj.Get<string>("WorkspaceOneHostname")); }
        public static void SetWorkspaceOneHostname(Server* server, string value) => HostTable.Get(server).Set("WorkspaceOneHostname", value);
        public static bool IsTitanEnabled(Server* server) => HostTable.Get(server).Get<bool>("TitanEnabled");
        public static void SetTitanEnabled(Server* server, bool value) => HostTable.Get(server).Set("TitanEnabled", value);
        public static bool IsTrueSSOUnlockEnabled(Server* server) => HostTable.Get(server).Get<bool>("TrueSSOUnlockEnabled");
        public static void SetTrueSSOUnlockEnabled(Server* server, bool value) => HostTable.Get(server).Set("TrueSSOUnlockEnabled", value);
        public static void SetRecursiveUnlockEnabled(Server* server, bool value) => HostTable.Get(server).Set("RecursiveUnlockEnabled", value);

        public static ushort GetPort(Server* server)
        {
            HostObject obj = HostTable.Get(server);
            Uri url;
            // Without a stored port, the one in the server URL (443 for https).
            return obj.Get("Port", Uri.TryCreate(obj.Get<string>("Url"), UriKind.Absolute, out url) && url.Port > 0 ? (ushort)url.Port : (ushort)443);
        }

        public static void SetLaunchingUri(Server* server, string value) => HostTable.Get(server).Set("LaunchingUri", value);
        public static void SetCollaborationSessions(Server* server, string[] sessions) => HostTable.Get(server).Set("CollaborationSessions", sessions);

        /// <summary>Base64 DER text of each certificate the server presented.</summary>
        public static sbyte** GetPeerCertificates(Server* server, int* count) => WrapperHostData.Strings(HostTable.Get(server), "PeerCertificates", HostTable.Get(server).Get<string[]>("PeerCertificates"), count);
        public static sbyte** GetFavoriteList(Server* server, int* count) => WrapperHostData.Strings(HostTable.Get(server), "FavoriteList", HostTable.Get(server).Get<string[]>("FavoriteList"), count);
        public static void SetFavoriteList(Server* server, string[] favorites) => HostTable.Get(server).Set("FavoriteList", favorites);

        // ---- entitlements: the broker's launch items; each returned block is the caller's ---------

        public static NativeTypes.SizedBlock16AN** GetEntitlements(Server* server, int* count)
        {
            HostObject obj = HostTable.Get(server);
            return WrapperHostData.Blocks<NativeTypes.SizedBlock16AN>(obj, "Entitlements", HostBroker.GetEntitlements(obj), count);
        }

        public static sbyte** GetEntitlementFolders(Server* server, int* count)
        {
            HostObject obj = HostTable.Get(server);
            var folders = new List<string>();
            foreach (HostObject item in HostBroker.GetEntitlements(obj))
                foreach (string folder in item.Get("Folders", new string[0]))
                    if (!folders.Contains(folder))
                        folders.Add(folder);
            return WrapperHostData.Strings(obj, "EntitlementFolders", folders, count);
        }

        /// <summary>
        /// Folder oldName (if given) is taken off every item, then newName (if given) is put on the
        /// listed items: the folder becomes exactly these items, and no items delete it.
        /// </summary>
        public static bool UpdateItemFolder(Server* server, string oldName, string newName, string[] ids)
        {
            foreach (HostObject item in HostBroker.GetEntitlements(HostTable.Get(server)))
            {
                var folders = new List<string>(item.Get("Folders", new string[0]));
                if (oldName != null)
                    folders.Remove(oldName);
                if (newName != null && ids != null && Array.IndexOf(ids, item.Get<string>("Id")) >= 0 && !folders.Contains(newName))
                    folders.Add(newName);
                item.Set("Folders", folders.ToArray());
            }
            return true;
        }

        public static NativeTypes.SizedBlock16AN* LookupEntitlement(Server* server, string idOrName)
        {
            HostObject obj = HostTable.Get(server);
            return WrapperHostData.Block<NativeTypes.SizedBlock16AN>(obj, "LookupEntitlement", HostBroker.LookupEntitlement(obj, idOrName));
        }

        /// <summary>By id or name; failing that, the first item whose name matches pattern (a regular expression).</summary>
        public static NativeTypes.SizedBlock16AN* LookupEntitlementWithPattern(Server* server, string idOrName, string pattern)
        {
            HostObject obj = HostTable.Get(server);
            HostObject item = HostBroker.LookupEntitlement(obj, idOrName);
            if (item == null && !string.IsNullOrEmpty(pattern))
                foreach (HostObject candidate in HostBroker.GetEntitlements(obj))
                    if (item == null && System.Text.RegularExpressions.Regex.IsMatch(candidate.Get<string>("Name") ?? string.Empty, pattern))
                        item = candidate;
            return WrapperHostData.Block<NativeTypes.SizedBlock16AN>(obj, "LookupEntitlement", item);
        }

        public static NativeTypes.SizedBlock16AN* RequireEntitlement(Server* server, string id, string name, int type)
        {
            HostObject obj = HostTable.Get(server);
            return WrapperHostData.Block<NativeTypes.SizedBlock16AN>(obj, "LookupEntitlement", HostBroker.RequireEntitlement(obj, id, name, type));
        }

        public static bool Launch(Server* server, NativeTypes.SizedBlock16AN* item) => HostBroker.Launch(HostTable.Get(server), HostTable.FromBlock(item));
        public static bool PreLaunch(Server* server, NativeTypes.SizedBlock16AN* item) => HostBroker.PreLaunch(HostTable.Get(server), HostTable.FromBlock(item));
        public static bool LogoffDesktop(Server* server, string idOrName) => HostBroker.LogoffDesktop(HostTable.Get(server), idOrName);
        public static bool LogoffDesktopAndReconnect(Server* server, string idOrName) => HostBroker.LogoffDesktopAndReconnect(HostTable.Get(server), idOrName);
        public static bool ResetDesktop(Server* server, string idOrName) => HostBroker.ResetDesktop(HostTable.Get(server), idOrName);
        public static bool RestartDesktop(Server* server, string idOrName) => HostBroker.RestartDesktop(HostTable.Get(server), idOrName);
        public static bool ResetAppSession(Server* server, string idOrName) => HostBroker.ResetAppSession(HostTable.Get(server), idOrName);

        // ---- authentication: secrets arrive as zero-terminated UTF-16, owned by the caller ---------

        public static bool UnlockDesktop(Server* server, string session, string ticket, char* secret) => HostBroker.UnlockDesktop(HostTable.Get(server), session, ticket, WrapperHostData.Text(secret));
        public static bool SubmitAnonymousLogin(Server* server, string user) => HostBroker.SubmitAnonymousLogin(HostTable.Get(server), user);
        public static bool SubmitKioskWindowsPassword(Server* server, string user, char* password, string domain) => HostBroker.SubmitKioskWindowsPassword(HostTable.Get(server), user, WrapperHostData.Text(password), domain);
        public static bool SubmitWindowsPassword(Server* server, string user, char* password, string domain) => HostBroker.SubmitWindowsPassword(HostTable.Get(server), user, WrapperHostData.Text(password), domain);
        public static bool SubmitWindowsPasswordChange(Server* server, string user, char* oldPassword, char* newPassword, char* confirmPassword) => HostBroker.SubmitWindowsPasswordChange(HostTable.Get(server), user, WrapperHostData.Text(oldPassword), WrapperHostData.Text(newPassword), WrapperHostData.Text(confirmPassword));
        public static bool SubmitSecurIdPasscode(Server* server, string user, char* passcode) => HostBroker.SubmitSecurIdPasscode(HostTable.Get(server), user, WrapperHostData.Text(passcode));
        public static bool SubmitSecurIdNextTokencode(Server* server, char* tokencode) => HostBroker.SubmitSecurIdNextTokencode(HostTable.Get(server), WrapperHostData.Text(tokencode));
        public static bool SubmitSecurIdPinChange(Server* server, char* newPin, char* confirmPin) => HostBroker.SubmitSecurIdPinChange(HostTable.Get(server), WrapperHostData.Text(newPin), WrapperHostData.Text(confirmPin));
        public static bool SubmitSmartCardAuth(Server* server, char* pin, string usernameHint) => HostBroker.SubmitSmartCardAuth(HostTable.Get(server), WrapperHostData.Text(pin), usernameHint);
        public static bool RequestAuthUrl(Server* server, string redirectUrl, string tenantDomain) => HostBroker.RequestAuthUrl(HostTable.Get(server), redirectUrl, tenantDomain);
        public static bool SubmitOAuthCode(Server* server, string code, string tenantDomain, string redirectUri, int version) => HostBroker.SubmitOAuthCode(HostTable.Get(server), code, tenantDomain, redirectUri, version);
        public static bool SubmitOAuthRefreshToken(Server* server, char* token, string tenantDomain) => HostBroker.SubmitOAuthRefreshToken(HostTable.Get(server), WrapperHostData.Text(token), tenantDomain);
        public static void RevokeOta(Server* server, char* ota) => HostTable.Get(server).Set("OtaRevoked", ota != null);

        // ---- per-user settings kept on the server object -----------------------------------------

        public static bool IsAutoConnectTo(Server* server, string entitlement) => entitlement != null && HostTable.Get(server).Get("AutoConnectTo", new string[0]).Contains(entitlement);

        public static void SetAutoConnectTo(Server* server, string entitlement, bool autoConnect)
        {
            HostObject obj = HostTable.Get(server);
            var entitlements = new List<string>(obj.Get("AutoConnectTo", new string[0]));
            entitlements.Remove(entitlement);
            if (autoConnect)
                entitlements.Add(entitlement);
            obj.Set("AutoConnectTo", entitlements.ToArray());
        }

        public static sbyte* GetUserPreference(Server* server, string preference)
        {
            HostObject obj = HostTable.Get(server);
            string value = null;
            obj.Get<Dictionary<string, string>>("UserPreferences")?.TryGetValue(preference ?? string.Empty, out value);
            return obj.Utf8(value);
        }

        public static void SetUserPreference(Server* server, string preference, string value)
        {
            HostObject obj = HostTable.Get(server);
            var preferences = new Dictionary<string, string>(obj.Get("UserPreferences", new Dictionary<string, string>()));
            preferences[preference ?? string.Empty] = value;
            obj.Set("UserPreferences", preferences);
        }

        // ---- shortcuts and file associations: recorded; the async forms report the result ----------

        /// <summary>
        /// Installs the shortcuts that the broker configures for the server in place of the ones
        /// installed before (shortcuts), and reports them.
        /// </summary>
        public static void InstallShortcutsAsync(Server* server, ElbelixShortcuts shortcuts)
        {
            HostObject obj = HostTable.Get(server);
            Dictionary<string, List<string>> installed = HostBroker.ConfiguredShortcuts(obj);
            obj.Set("Shortcuts", installed);
            // The payload object holds the shortcuts as its values, one list per key.
            HostObject payload = HostTable.Create("Shortcuts", installed);
            foreach (KeyValuePair<string, List<string>> shortcut in installed)
                payload.Set(shortcut.Key, new List<string>(shortcut.Value ?? new List<string>()));
            WrapperHostData.RaiseWithPayload<NativeTypes.SizedBlock16AA>(obj, HzEvent.EventShortcutsInstalled, payload);
        }

        public static void UninstallShortcutsAsync(Server* server, ElbelixShortcuts shortcuts)
        {
            UninstallShortcuts(server, shortcuts);
            RaiseServerEvent(HostTable.Get(server), HzEvent.EventShortcutsUninstalled);
        }

        public static void UninstallShortcuts(Server* server, ElbelixShortcuts shortcuts)
        {
            HostObject obj = HostTable.Get(server);
            obj.Values.Remove("Shortcuts");
        }

        public static void RegisterAppAssociations(Server* server, ElbelixAppExtensions extensions) => HostTable.Get(server).Set("AppAssociations", extensions);

        public static void RegisterAppAssociationsAsync(Server* server, ElbelixAppExtensions extensions)
        {
            RegisterAppAssociations(server, extensions);
            WrapperHostData.RaiseWithPayload<NativeTypes.SizedBlock16AB>(HostTable.Get(server), HzEvent.EventAppAssociationRegistered, HostTable.Create("AppExtensions", extensions));
        }

        public static void UnregisterAppAssociations(Server* server, ElbelixAppExtensions extensions) => HostTable.Get(server).Values.Remove("AppAssociations");

        public static void UnregisterAppAssociationsAsync(Server* server, ElbelixAppExtensions extensions)
        {
            UnregisterAppAssociations(server, extensions);
            WrapperHostData.RaiseWithPayload<NativeTypes.SizedBlock16AB>(HostTable.Get(server), HzEvent.EventAppAssociationUnregistered, HostTable.Create("AppExtensions", extensions));
        }

        // ---- installable files: this broker offers none, so an installation is done at once ---------

        public static int GetInstallationFileCount(Server* server) => 0;

        public static bool StartFileInstallation(Server* server, string[] ids)
        {
            HostObject obj = HostTable.Get(server);
            if (ids == null)
                return false;
            obj.Set("FileInstallation", ids);
            RaiseServerEvent(obj, HzEvent.EventFileInstallAllDone);
            return true;
        }
    }

    internal static unsafe partial class Interop
    {
        // ---- sessions ----------------------------------------------------------------------

        public static bool Session_CanReset(Session* session) => HostTable.Get(session).Get<bool>("CanReset");
        public static bool Session_CanRestart(Session* session) => HostTable.Get(session).Get<bool>("CanRestart");
        public static void Session_GetInitialDisplaySize(Session* session, int* width, int* height) { (int Width, int Height) size = HostTable.Get(session).Get("InitialDisplaySize", (0, 0)); *width = size.Width; *height = size.Height; }
        public static bool Session_IsFullScreen(Session* session) => HostTable.Get(session).Get<bool>("FullScreen");
        public static bool Session_IsMultiMon(Session* session) => HostTable.Get(session).Get<bool>("MultiMon");
        public static void Session_SetRemoteResolutionLocked(Session* session, bool value) => HostTable.Get(session).Set("RemoteResolutionLocked", value);
        public static int Session_GetLocalDpi(Session* session) => HostTable.Get(session).Get("LocalDpi", 96);
        public static void Session_SetLocalDpi(Session* session, int value) => HostTable.Get(session).Set("LocalDpi", value);
        public static bool Session_IsInPrelaunchMode(Session* session) => HostTable.Get(session).Get<bool>("InPrelaunchMode");
        public static void Session_SetClientEnableMMR(Session* session, bool value) => HostTable.Get(session).Set("ClientEnableMMR", value);
        public static bool Session_IsAutoConnectUsbOnStartup(Session* session) => HostTable.Get(session).Get<bool>("AutoConnectUsbOnStartup");
        public static void Session_SetAutoConnectUsbOnStartup(Session* session, bool value) => HostTable.Get(session).Set("AutoConnectUsbOnStartup", value);
        public static bool Session_IsAutoConnectUsbOnInsert(Session* session) => HostTable.Get(session).Get<bool>("AutoConnectUsbOnInsert");
        public static void Session_SetAutoConnectUsbOnInsert(Session* session, bool value) => HostTable.Get(session).Set("AutoConnectUsbOnInsert", value);
        public static bool Session_IsDisplayScalingAllowed(Session* session) => HostTable.Get(session).Get<bool>("AllowDisplayScaling");
        public static void Session_SetDisplayScalingAllowed(Session* session, bool value) => HostTable.Get(session).Set("AllowDisplayScaling", value);
        public static bool Session_IsShadow(Session* session) => HostTable.Get(session).Get<bool>("Shadow");
        public static bool Session_IsActivated(Session* session) => HostTable.Get(session).Get<bool>("Activated");
        public static bool Session_IsScreenCaptureEnabled(Session* session) => HostTable.Get(session).Get<bool>("ScreenCaptureEnabled");
        public static int Session_GetAppSignInWindowTimeout(Session* session) => HostTable.Get(session).Get<int>("AppSignInWindowTimeout");
        public static int Session_GetDisconnectedReason(Session* session) => HostTable.Get(session).Get<int>("DisconnectedReason");
        public static void Session_SetEnableWebRTCRedirection(Session* session, bool value) => HostTable.Get(session).Set("WebRTCRedirection", value);
        public static void Session_SetAutoConnectUsbDevicesOnStartup(Session* session, int[] vendorIds, int[] productIds) => HostTable.Get(session).Set("AutoConnectUsbDevicesOnStartup", (vendorIds, productIds));
        public static void Session_SetAutoConnectUsbDevicesOnInsert(Session* session, int[] vendorIds, int[] productIds) => HostTable.Get(session).Set("AutoConnectUsbDevicesOnInsert", (vendorIds, productIds));

        /// <summary>The size given to Session_Connect.</summary>
        public static void Session_GetInitialViewSize(Session* session, int* width, int* height) { (int Width, int Height) size = HostTable.Get(session).Get("ViewSize", (0, 0)); *width = size.Width; *height = size.Height; }

        public static void Session_GetRemoteResolution(Session* session, int* width, int* height)
        {
            HostObject obj = HostTable.Get(session);
            *width = obj.Get<int>("RemoteWidth");
            *height = obj.Get<int>("RemoteHeight");
        }

        public static int* Session_GetMonitors(Session* session, int* count) => WrapperHostData.Ints(HostTable.Get(session), "Monitors", HostTable.Get(session).Get<int[]>("Monitors"), count);
        public static void Session_SetMonitors(Session* session, int[] monitors) => HostTable.Get(session).Set("Monitors", monitors);

        public static NativeTypes.SizedBlock16AO** Session_GetRunningApplications(Session* session, int* count) => WrapperHostData.Blocks<NativeTypes.SizedBlock16AO>(HostTable.Get(session), "RunningApplications", HostTable.Get(session).Get<List<HostObject>>("RunningApplications"), count);
        public static NativeTypes.SizedBlock16AR** Session_EnumStorageDrives(Session* session, int* count) => WrapperHostData.Blocks<NativeTypes.SizedBlock16AR>(HostTable.Get(session), "StorageDrives", HostTable.Get(session).Get<List<HostObject>>("StorageDrives"), count);
        public static NativeTypes.SizedBlock16AS** Session_EnumUsbDevices(Session* session, int* count) => WrapperHostData.Blocks<NativeTypes.SizedBlock16AS>(HostTable.Get(session), "UsbDevices", HostTable.Get(session).Get<List<HostObject>>("UsbDevices"), count);

        /// <summary>The session's RDP settings, one block per session that lives with it.</summary>
        public static NativeTypes.RdpSettingsBlock* Session_GetRdpSettings(Session* session) => (NativeTypes.RdpSettingsBlock*)WrapperHostData.Buffer(HostTable.Get(session), "RdpSettings", sizeof(NativeTypes.RdpSettingsBlock), false);

        /// <summary>
        /// Records the connection request. No remote display exists here, so no display window is
        /// made: the result is null.
        /// </summary>
        public static HWND__* Session_Connect(Session* session, HWND__* parent, int width, int height)
        {
            HostObject obj = HostTable.Get(session);
            obj.Set("ParentWindow", (IntPtr)parent);
            obj.Set("ViewSize", (width, height));
            if (!obj.Values.ContainsKey("InitialDisplaySize"))
                obj.Set("InitialDisplaySize", (width, height));
            obj.Set("ConnectRequested", true);
            return null;
        }

        /// <summary>
        /// The remote display ends the connection after the call has returned (posted, as its
        /// Connected): the session's Disconnected, then the server's SessionEnded.
        /// </summary>
        public static void Session_Disconnect(Session* session)
        {
            HostObject obj = HostTable.Get(session);
            obj.Set("ConnectRequested", false);
            NativeMethods.Post(obj, () => HostBroker.EndSession(obj, "The session was disconnected."));
        }

        public static void Session_AddRedirectUrl(Session* session, string url)
        {
            HostObject obj = HostTable.Get(session);
            var urls = new List<string>(obj.Get("RedirectUrls", new string[0])) { url };
            obj.Set("RedirectUrls", urls.ToArray());
        }

        public static bool Session_ApplyFolderRedirectionSetting(Session* session, ElbelixFolderRedirectionSetting setting)
        {
            HostTable.Get(session).Set("FolderRedirectionSetting", setting);
            return setting != null;
        }

        public static void Session_SetWebrtcSharingPerm(Session* session, int permission, string token)
        {
            HostObject obj = HostTable.Get(session);
            obj.Set("WebrtcSharingPerm", permission);
            obj.Set("WebrtcSharingToken", token);
        }

        public static void Session_ShowRedirectVideoPlayer(Session* session, bool visible) => HostTable.Get(session).Set("RedirectVideoPlayerVisible", visible);

        // ---- launch items ------------------------------------------------------------------

        public static sbyte* LaunchItem_GetName(LaunchItem* item) { HostObject obj = HostTable.Get(item); return obj.Utf8(obj.Get<string>("Name")); }
        public static sbyte* LaunchItem_GetId(LaunchItem* item) { HostObject obj = HostTable.Get(item); return obj.Utf8(obj.Get<string>("Id")); }
        public static bool LaunchItem_IsApplicationSession(LaunchItem* item) => HostTable.Get(item).Get<bool>("IsApplicationSession");
        public static void LaunchItem_SetSamlArtifact(LaunchItem* item, char* value) => HostTable.Get(item).Set("SamlArtifact", value == null ? null : new string(value));
        public static void LaunchItem_SetLaunchContext(LaunchItem* item, char* value) => HostTable.Get(item).Set("LaunchContext", value == null ? null : new string(value));
        public static bool LaunchItem_HasRemotableAssets(LaunchItem* item) => HostTable.Get(item).Get<bool>("HasRemotableAssets");
        public static bool LaunchItem_CanPreLaunch(LaunchItem* item) => HostTable.Get(item).Get<bool>("CanPreLaunch");
        public static bool LaunchItem_CanLogoff(LaunchItem* item) => HostTable.Get(item).Get<bool>("CanLogoff");
        public static bool LaunchItem_CanReset(LaunchItem* item) => HostTable.Get(item).Get<bool>("CanReset");
        public static bool LaunchItem_CanRestart(LaunchItem* item) => HostTable.Get(item).Get<bool>("CanRestart");
        public static bool LaunchItem_CanAutoConnect(LaunchItem* item) => HostTable.Get(item).Get<bool>("CanAutoConnect");
        public static bool LaunchItem_IsCollaboration(LaunchItem* item) => HostTable.Get(item).Get<bool>("IsCollaboration");
        public static bool LaunchItem_IsMultiLaunchMode(LaunchItem* item) => HostTable.Get(item).Get<bool>("MultiLaunchMode");
        public static void LaunchItem_SetMultiLaunchMode(LaunchItem* item, bool value) => HostTable.Get(item).Set("MultiLaunchMode", value);
        public static int LaunchItem_GetAppMultiSessionMode(LaunchItem* item) => HostTable.Get(item).Get("AppMultiSessionMode", 0);
        public static int LaunchItem_GetDefaultProtocol(LaunchItem* item) => HostTable.Get(item).Get("DefaultProtocol", (int)HzProtocol.Blast);
        public static int LaunchItem_GetDesktopLayout(LaunchItem* item) => HostTable.Get(item).Get("DesktopLayout", (int)HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOWED);
        public static void LaunchItem_SetDesktopLayout(LaunchItem* item, int value) => HostTable.Get(item).Set("DesktopLayout", value);
        public static int LaunchItem_GetPreferredProtocol(LaunchItem* item) => HostTable.Get(item).Get("PreferredProtocol", (int)HzProtocol.Blast);
        public static void LaunchItem_SetPreferredProtocol(LaunchItem* item, int value) => HostTable.Get(item).Set("PreferredProtocol", value);
        public static void LaunchItem_GetViewSize(LaunchItem* item, int* width, int* height) { (int Width, int Height) size = HostTable.Get(item).Get("ViewSize", (0, 0)); *width = size.Width; *height = size.Height; }
        public static void LaunchItem_SetViewSize(LaunchItem* item, int width, int height) => HostTable.Get(item).Set("ViewSize", (width, height));
        public static bool LaunchItem_IsFavorite(LaunchItem* item) => HostTable.Get(item).Get<bool>("IsFavorite");
        public static bool LaunchItem_IsAutoConnectUsbOnStartup(LaunchItem* item) => HostTable.Get(item).Get<bool>("AutoConnectUsbOnStartup");
        public static void LaunchItem_SetAutoConnectUsbOnStartup(LaunchItem* item, bool value) => HostTable.Get(item).Set("AutoConnectUsbOnStartup", value);
        public static bool LaunchItem_IsAutoConnectUsbOnInsert(LaunchItem* item) => HostTable.Get(item).Get<bool>("AutoConnectUsbOnInsert");
        public static void LaunchItem_SetAutoConnectUsbOnInsert(LaunchItem* item, bool value) => HostTable.Get(item).Set("AutoConnectUsbOnInsert", value);
        public static void LaunchItem_GetPreferredRemoteResolution(LaunchItem* item, int* width, int* height) { (int Width, int Height) size = HostTable.Get(item).Get("PreferredRemoteResolution", (0, 0)); *width = size.Width; *height = size.Height; }
        public static void LaunchItem_SetPreferredRemoteResolution(LaunchItem* item, int width, int height) => HostTable.Get(item).Set("PreferredRemoteResolution", (width, height));
        public static void LaunchItem_GetRemoteResolution(LaunchItem* item, int* width, int* height) { (int Width, int Height) size = HostTable.Get(item).Get("RemoteResolution", (0, 0)); *width = size.Width; *height = size.Height; }
        public static void LaunchItem_SetRemoteResolution(LaunchItem* item, int width, int height) => HostTable.Get(item).Set("RemoteResolution", (width, height));
        public static int LaunchItem_GetRemoteSystemDpi(LaunchItem* item) => HostTable.Get(item).Get("RemoteSystemDpi", 96);
        public static void LaunchItem_SetRemoteSystemDpi(LaunchItem* item, int value) => HostTable.Get(item).Set("RemoteSystemDpi", value);
        public static int LaunchItem_GetPreferredRemoteSystemDpi(LaunchItem* item) => HostTable.Get(item).Get("PreferredRemoteSystemDpi", 96);
        public static void LaunchItem_SetPreferredRemoteSystemDpi(LaunchItem* item, int value) => HostTable.Get(item).Set("PreferredRemoteSystemDpi", value);
        public static sbyte* LaunchItem_GetOriginId(LaunchItem* item) { HostObject obj = HostTable.Get(item); return obj.Utf8(obj.Get<string>("OriginId")); }
        public static sbyte* LaunchItem_GetSessionId(LaunchItem* item) { HostObject obj = HostTable.Get(item); return obj.Utf8(obj.Get<string>("SessionId")); }
        public static int LaunchItem_GetConnectionState(LaunchItem* item) => HostTable.Get(item).Get("ConnectionState", 0);
        public static int LaunchItem_GetSource(LaunchItem* item) => HostTable.Get(item).Get("Source", 0);

        public static bool LaunchItem_IsDesktop(LaunchItem* item) => HostTable.Get(item).Get<string>("Type") != "application";
        public static bool LaunchItem_IsApplication(LaunchItem* item) => HostTable.Get(item).Get<string>("Type") == "application";

        public static int* LaunchItem_GetSupportedProtocols(LaunchItem* item, int* count) => WrapperHostData.Ints(HostTable.Get(item), "SupportedProtocols", HostTable.Get(item).Get("SupportedProtocols", new[] { (int)HzProtocol.Blast }), count);
        public static int* LaunchItem_GetMonitors(LaunchItem* item, int* count) => WrapperHostData.Ints(HostTable.Get(item), "Monitors", HostTable.Get(item).Get<int[]>("Monitors"), count);
        public static void LaunchItem_SetMonitors(LaunchItem* item, int[] monitors) => HostTable.Get(item).Set("Monitors", monitors);

        /// <summary>Kept under "RedirectUrl", the key LaunchItem_ClearRedirectUrl removes.</summary>
        public static void LaunchItem_AddRedirectUrl(LaunchItem* item, string url)
        {
            HostObject obj = HostTable.Get(item);
            var urls = new List<string>(obj.Get("RedirectUrl", new string[0])) { url };
            obj.Set("RedirectUrl", urls.ToArray());
        }

        public static sbyte** LaunchItem_GetRedirectUrls(LaunchItem* item, int* count) => WrapperHostData.Strings(HostTable.Get(item), "RedirectUrl", HostTable.Get(item).Get<string[]>("RedirectUrl"), count);
        public static void LaunchItem_SetFilePathList(LaunchItem* item, string[] filePaths) => HostTable.Get(item).Set("FilePathList", filePaths);
        public static void LaunchItem_SetAppCommandLine(LaunchItem* item, string commandLine) => HostTable.Get(item).Set("AppCommandLine", commandLine);
        public static void LaunchItem_SetMachineName(LaunchItem* item, string machineName) => HostTable.Get(item).Set("MachineName", machineName);
        public static sbyte* LaunchItem_GetAppPreferredIcon(LaunchItem* item) { HostObject obj = HostTable.Get(item); return obj.Utf8(obj.Get<string>("Icon")); }
        public static sbyte* LaunchItem_GetJumpListIconWithPath(LaunchItem* item) { HostObject obj = HostTable.Get(item); return obj.Utf8(obj.Get<string>("JumpListIcon", obj.Get<string>("Icon"))); }

        /// <summary>Records where shortcuts were asked for; none is a valid (empty) request.</summary>
        public static bool LaunchItem_CreateShortcuts(LaunchItem* item, int locations)
        {
            HostTable.Get(item).Set("ShortcutLocations", locations);
            return true;
        }

        public static void LaunchItem_SetAutoConnectUsbDevicesOnStartup(LaunchItem* item, int[] vendorIds, int[] productIds) => HostTable.Get(item).Set("AutoConnectUsbDevicesOnStartup", (vendorIds, productIds));
        public static void LaunchItem_SetAutoConnectUsbDevicesOnInsert(LaunchItem* item, int[] vendorIds, int[] productIds) => HostTable.Get(item).Set("AutoConnectUsbDevicesOnInsert", (vendorIds, productIds));

        public static bool LaunchItem_IsInFolder(LaunchItem* item, string folder) => folder != null && Array.IndexOf(HostTable.Get(item).Get("Folders", new string[0]), folder) >= 0;
        public static sbyte** LaunchItem_GetFolders(LaunchItem* item, int* count) => WrapperHostData.Strings(HostTable.Get(item), "Folders", HostTable.Get(item).Get<string[]>("Folders"), count);

        /// <summary>Folders are supported when the item's server has item folders enabled.</summary>
        public static bool LaunchItem_SupportFolders(LaunchItem* item) => (HostTable.Get(item).Owner as HostObject)?.Get<bool>("ItemFoldersEnabled") ?? false;

        // ---- remote contexts: RDP settings and display windows ------------------------------

        public static int RemoteContext_GetRdpColorDepth(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpColorDepth");
        public static void RemoteContext_SetRdpColorDepth(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpColorDepth", value);
        public static int RemoteContext_GetRdpAudioRedirectionMode(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpAudioRedirectionMode");
        public static void RemoteContext_SetRdpAudioRedirectionMode(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpAudioRedirectionMode", value);
        public static int RemoteContext_GetRdpKeyboardHookMode(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpKeyboardHookMode");
        public static void RemoteContext_SetRdpKeyboardHookMode(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpKeyboardHookMode", value);
        public static int RemoteContext_GetRdpBitmapCacheSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpBitmapCacheSize");
        public static void RemoteContext_SetRdpBitmapCacheSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpBitmapCacheSize", value);
        public static int RemoteContext_GetRdpBitmapVirtualCacheSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpBitmapVirtualCacheSize");
        public static void RemoteContext_SetRdpBitmapVirtualCacheSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpBitmapVirtualCacheSize", value);
        public static int RemoteContext_GetRdpBitmapVirtualCache16BppSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpBitmapVirtualCache16BppSize");
        public static void RemoteContext_SetRdpBitmapVirtualCache16BppSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpBitmapVirtualCache16BppSize", value);
        public static int RemoteContext_GetRdpBitmapVirtualCache24BppSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpBitmapVirtualCache24BppSize");
        public static void RemoteContext_SetRdpBitmapVirtualCache24BppSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpBitmapVirtualCache24BppSize", value);
        public static int RemoteContext_GetRdpBitmapVirtualCache32BppSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<int>("RdpBitmapVirtualCache32BppSize");
        public static void RemoteContext_SetRdpBitmapVirtualCache32BppSize(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, int value) => HostTable.Get(context).Set("RdpBitmapVirtualCache32BppSize", value);
        public static bool RemoteContext_GetRdpDisableWallpaper(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpDisableWallpaper");
        public static void RemoteContext_SetRdpDisableWallpaper(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpDisableWallpaper", value);
        public static bool RemoteContext_GetRdpDisableFullWindowDrag(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpDisableFullWindowDrag");
        public static void RemoteContext_SetRdpDisableFullWindowDrag(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpDisableFullWindowDrag", value);
        public static bool RemoteContext_GetRdpDisableMenuAnimations(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpDisableMenuAnimations");
        public static void RemoteContext_SetRdpDisableMenuAnimations(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpDisableMenuAnimations", value);
        public static bool RemoteContext_GetRdpDisableTheming(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpDisableTheming");
        public static void RemoteContext_SetRdpDisableTheming(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpDisableTheming", value);
        public static bool RemoteContext_GetRdpEnableEnhancedGraphics(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpEnableEnhancedGraphics");
        public static void RemoteContext_SetRdpEnableEnhancedGraphics(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpEnableEnhancedGraphics", value);
        public static bool RemoteContext_GetRdpDisableCursorShadow(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpDisableCursorShadow");
        public static void RemoteContext_SetRdpDisableCursorShadow(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpDisableCursorShadow", value);
        public static bool RemoteContext_GetRdpRedirectDrives(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectDrives");
        public static void RemoteContext_SetRdpRedirectDrives(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectDrives", value);
        public static bool RemoteContext_GetRdpAudioRedirectionEnable(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpAudioRedirectionEnable");
        public static void RemoteContext_SetRdpAudioRedirectionEnable(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpAudioRedirectionEnable", value);
        public static bool RemoteContext_GetRdpRedirectPrinters(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectPrinters");
        public static void RemoteContext_SetRdpRedirectPrinters(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectPrinters", value);
        public static bool RemoteContext_GetRdpRedirectPorts(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectPorts");
        public static void RemoteContext_SetRdpRedirectPorts(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectPorts", value);
        public static bool RemoteContext_GetRdpRedirectSmartCards(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectSmartCards");
        public static void RemoteContext_SetRdpRedirectSmartCards(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectSmartCards", value);
        public static bool RemoteContext_GetRdpRedirectClipboard(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectClipboard");
        public static void RemoteContext_SetRdpRedirectClipboard(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectClipboard", value);
        public static bool RemoteContext_GetRdpEnableCompression(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpEnableCompression");
        public static void RemoteContext_SetRdpEnableCompression(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpEnableCompression", value);
        public static bool RemoteContext_GetRdpShadowBitmap(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpShadowBitmap");
        public static void RemoteContext_SetRdpShadowBitmap(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpShadowBitmap", value);
        public static bool RemoteContext_GetRdpCachePersistenceActive(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpCachePersistenceActive");
        public static void RemoteContext_SetRdpCachePersistenceActive(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpCachePersistenceActive", value);
        public static bool RemoteContext_GetRdpRedirectPlugAndPlayDevices(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectPlugAndPlayDevices");
        public static void RemoteContext_SetRdpRedirectPlugAndPlayDevices(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectPlugAndPlayDevices", value);
        public static bool RemoteContext_GetRdpFontSmoothing(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpFontSmoothing");
        public static void RemoteContext_SetRdpFontSmoothing(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpFontSmoothing", value);
        public static bool RemoteContext_GetRdpDesktopComposition(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpDesktopComposition");
        public static void RemoteContext_SetRdpDesktopComposition(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpDesktopComposition", value);
        public static bool RemoteContext_GetRdpEnableAutoReconnect(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpEnableAutoReconnect");
        public static void RemoteContext_SetRdpEnableAutoReconnect(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpEnableAutoReconnect", value);
        public static bool RemoteContext_GetRdpRedirectAudioCapture(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpRedirectAudioCapture");
        public static void RemoteContext_SetRdpRedirectAudioCapture(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpRedirectAudioCapture", value);
        public static bool RemoteContext_GetRdpEnableCredSspSupport(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => HostTable.Get(context).Get<bool>("RdpEnableCredSspSupport");
        public static void RemoteContext_SetRdpEnableCredSspSupport(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, bool value) => HostTable.Get(context).Set("RdpEnableCredSspSupport", value);
        public static HWND__* RemoteContext_GetRemoteWindow(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => (HWND__*)HostTable.Get(context).Get<IntPtr>("RemoteWindow");
        public static void RemoteContext_SetRemoteWindow(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, HWND__* value) => HostTable.Get(context).Set("RemoteWindow", (IntPtr)value);
        public static HWND__* RemoteContext_GetTopWindow(evteto.elbelix.client.@internal.win32.RemoteContextWin* context) => (HWND__*)HostTable.Get(context).Get<IntPtr>("TopWindow");
        public static void RemoteContext_SetTopWindow(evteto.elbelix.client.@internal.win32.RemoteContextWin* context, HWND__* value) => HostTable.Get(context).Set("TopWindow", (IntPtr)value);

        // ---- USB devices, running applications, logger ---------------------------------------

        public static sbyte* UsbDevice_GetName(UsbDevice* device) { HostObject obj = HostTable.Get(device); return obj.Utf8(obj.Get<string>("Name")); }
        public static long UsbDevice_GetId(UsbDevice* device) => HostTable.Get(device).Get<long>("Id");
        public static int UsbDevice_GetVid(UsbDevice* device) => HostTable.Get(device).Get<int>("Vid");
        public static int UsbDevice_GetPid(UsbDevice* device) => HostTable.Get(device).Get<int>("Pid");

        /// <summary>Shares the device with the given session.</summary>
        public static bool UsbDevice_ConnectTo(UsbDevice* device, Session* session)
        {
            HostObject obj = HostTable.Get(device);
            HostObject target = HostTable.Get(session);
            if (target == null)
                return false;
            obj.Set("Session", target);
            SetUsbDeviceState(obj, ElbelixUsbDeviceState.Shared);
            return true;
        }

        /// <summary>
        /// Adds callback (cdecl, ElbelixUsbDevice.EventCallbackDelegate) to the device's event
        /// callbacks; each wrapper of the device registers its own. The events are posted, as a
        /// session's, to the synchronization context of the thread that registered last. Returns the
        /// registration's token, which UsbDevice_RemoveEventCallback takes.
        /// </summary>
        public static TokenHandle UsbDevice_AddEventCallback(UsbDevice* device, void* callback, void* clientData)
        {
            HostObject obj = HostTable.Get(device);
            lock (obj.Values)
                obj.Values["EventCallbacks"] = new List<(IntPtr, IntPtr)>(obj.Get("EventCallbacks", new List<(IntPtr, IntPtr)>())) { ((IntPtr)callback, (IntPtr)clientData) };
            obj.Set("EventContext", System.Threading.SynchronizationContext.Current);
            return new TokenHandle { Object = (IntPtr)device };
        }

        /// <summary>Removes callback from the device the token names, if that device still lives.</summary>
        public static void UsbDevice_RemoveEventCallback(TokenHandle token, void* callback)
        {
            HostObject obj = HostTable.Get((void*)token.Object);
            if (obj != null)
                lock (obj.Values)
                    obj.Values["EventCallbacks"] = obj.Get("EventCallbacks", new List<(IntPtr, IntPtr)>()).FindAll(entry => entry.Item1 != (IntPtr)callback);
        }

        /// <summary>
        /// Stores the device's new state; sharing or unsharing it raises, after the call has
        /// returned, Connected or Disconnected through each of the device's callbacks.
        /// </summary>
        internal static void SetUsbDeviceState(HostObject device, ElbelixUsbDeviceState state)
        {
            device.Set("State", (int)state);
            HzEvent @event = state == ElbelixUsbDeviceState.Shared ? HzEvent.EventUsbDeviceConnected : HzEvent.EventUsbDeviceDisconnected;
            NativeMethods.Post(device, () =>
            {
                foreach ((IntPtr callback, IntPtr clientData) in device.Get("EventCallbacks", new List<(IntPtr, IntPtr)>()))
                {
                    NativeTypes.SizedBlock16AS* block = HostTable.NewBlock<NativeTypes.SizedBlock16AS>(device);
                    try
                    {
                        Marshal.GetDelegateForFunctionPointer<ElbelixUsbDevice.EventCallbackDelegate>(callback)(block, @event, null, 0, (void*)clientData);
                    }
                    finally
                    {
                        HostTable.ReleaseBlock(block);
                    }
                }
            });
        }

        public static sbyte* RunningApplication_GetName(RunningApplication* application) { HostObject obj = HostTable.Get(application); return obj.Utf8(obj.Get<string>("Name")); }
        public static sbyte* RunningApplication_GetIcon(RunningApplication* application) { HostObject obj = HostTable.Get(application); return obj.Utf8(obj.Get<string>("Icon")); }

        /// <summary>Attaches the logger callback (Module1.bkr detaches it) with its level and count limits.</summary>
        public static void Logger_Init(void* logger, HzLogLevel minLevel, int maxDebugLogs, void* callback)
        {
            HostObject obj = HostTable.Get(logger);
            obj.Set("MinLevel", minLevel);
            obj.Set("MaxDebugLogs", maxDebugLogs);
            obj.Set("Callback", (IntPtr)callback);
        }
    }

    /// <summary>Arrays and event payloads the entry points above hand to the SDK.</summary>
    internal static unsafe class WrapperHostData
    {
        public static string Text(char* text) => text == null ? null : new string(text);

        /// <summary>
        /// Native memory kept on obj under key: a fresh one replaces (and frees) the one before;
        /// otherwise the existing one is reused.
        /// </summary>
        public static void* Buffer(HostObject obj, string key, int bytes, bool fresh = true)
        {
            string slot = "buffer:" + key;
            IntPtr old = obj.Get<IntPtr>(slot);
            if (old != IntPtr.Zero && !fresh)
                return (void*)old;
            if (old != IntPtr.Zero)
                NativeMemory.Free((void*)old);
            void* buffer = NativeMemory.AllocZeroed((nuint)Math.Max(bytes, 1));
            obj.Set(slot, (IntPtr)buffer);
            return buffer;
        }

        public static sbyte** Strings(HostObject obj, string key, IEnumerable<string> items, int* count)
        {
            var list = items == null ? new List<string>() : new List<string>(items);
            sbyte** array = (sbyte**)Buffer(obj, key, list.Count * sizeof(sbyte*));
            for (int i = 0; i < list.Count; i++)
                array[i] = obj.Utf8(list[i]);
            *count = list.Count;
            return array;
        }

        public static int* Ints(HostObject obj, string key, IEnumerable<int> items, int* count)
        {
            var list = items == null ? new List<int>() : new List<int>(items);
            int* array = (int*)Buffer(obj, key, list.Count * sizeof(int));
            for (int i = 0; i < list.Count; i++)
                array[i] = list[i];
            *count = list.Count;
            return array;
        }

        /// <summary>
        /// A block to each object, kept by obj until the next call for the same key (the SDK's
        /// wrappers take their own copy of a block they are given).
        /// </summary>
        public static T** Blocks<T>(HostObject obj, string key, IEnumerable<HostObject> items, int* count) where T : unmanaged
        {
            var list = items == null ? new List<HostObject>() : new List<HostObject>(items);
            ReleaseBlocks(obj, key);
            T** array = (T**)Buffer(obj, key, list.Count * sizeof(T*));
            var blocks = new List<IntPtr>();
            for (int i = 0; i < list.Count; i++)
            {
                array[i] = HostTable.NewBlock<T>(list[i]);
                blocks.Add((IntPtr)array[i]);
            }
            obj.Set("blocks:" + key, blocks);
            *count = list.Count;
            return array;
        }

        /// <summary>One block to item (null for none), kept like those of Blocks.</summary>
        public static T* Block<T>(HostObject obj, string key, HostObject item) where T : unmanaged
        {
            ReleaseBlocks(obj, key);
            if (item == null)
                return null;
            T* block = HostTable.NewBlock<T>(item);
            obj.Set("blocks:" + key, new List<IntPtr> { (IntPtr)block });
            return block;
        }

        private static void ReleaseBlocks(HostObject obj, string key)
        {
            List<IntPtr> old = obj.Get<List<IntPtr>>("blocks:" + key);
            obj.Values.Remove("blocks:" + key);
            if (old != null)
                foreach (IntPtr block in old)
                    HostTable.ReleaseBlock((void*)block);
        }

        /// <summary>Raises a server event whose payload is a block to payload, for the time of the call.</summary>
        public static void RaiseWithPayload<T>(HostObject server, HzEvent @event, HostObject payload) where T : unmanaged
        {
            T* block = HostTable.NewBlock<T>(payload);
            try
            {
                NativeMethods.RaiseServerEvent(server, @event, block, (ulong)sizeof(T));
            }
            finally
            {
                HostTable.ReleaseBlock(block);
            }
        }
    }
}
