/*
 * Stand-in for the native client library: its flat entry points (NativeMethods = server,
 * Interop = session and launch item, Module1 = update manager, logger, memory and Win32).
 * Written from the SDK's callers only. Every function works on the HostObject behind the pointer
 * it is given (HostTable); getters read the stored value, setters store it, actions record their
 * effect or ask HostBroker.
 */
using System;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    internal static unsafe partial class NativeMethods
    {
        // ---- server objects and their event callback -------------------------------------

        /// <summary>Makes a Server object for url; the caller owns the returned block.</summary>
        public static NativeTypes.SizedBlock16AP* Client_CreateServer(string url)
        {
            HostObject server = HostTable.Create("Server");
            server.Set("Url", url);
            server.Set("State", "Created");
            return HostTable.NewBlock<NativeTypes.SizedBlock16AP>(server);
        }

        /// <summary>
        /// Registers callback (cdecl, ElbelixServer.EventCallbackDelegate) as the server's event
        /// callback, replacing any other; null unregisters. Returns the registration's token.
        /// </summary>
        public static TokenHandle Server_SetEventCallback(Server* server, void* callback, void* clientData) =>
            SetEventCallback(HostTable.Get(server), server, callback, clientData);

        private static TokenHandle SetEventCallback(HostObject obj, void* native, void* callback, void* clientData)
        {
            obj?.Set("EventCallback", (IntPtr)callback);
            obj?.Set("EventClientData", (IntPtr)clientData);
            return new TokenHandle { Object = obj == null || callback == null ? IntPtr.Zero : (IntPtr)native };
        }

        /// <summary>
        /// Calls the server's registered callback, synchronously on the calling thread, with a block
        /// to the server that lives for the call.
        /// </summary>
        internal static int RaiseServerEvent(HostObject server, HzEvent @event, void* arg = null, ulong argSize = 0)
        {
            IntPtr function = server.Get<IntPtr>("EventCallback");
            if (function == IntPtr.Zero)
                return 0;
            // For a pointer made from a managed delegate this gives back that delegate, so the call
            // stays managed and an exception in a handler reaches the caller of Connect etc.
            var callback = Marshal.GetDelegateForFunctionPointer<ElbelixServer.EventCallbackDelegate>(function);
            NativeTypes.SizedBlock16AP* block = HostTable.NewBlock<NativeTypes.SizedBlock16AP>(server);
            try
            {
                return callback(block, @event, arg, argSize, (void*)server.Get<IntPtr>("EventClientData"));
            }
            finally
            {
                HostTable.ReleaseBlock(block);
            }
        }

        /// <summary>Raises an event whose payload is a UTF-8 string.</summary>
        internal static int RaiseServerEvent(HostObject server, HzEvent @event, string text) =>
            WithUtf8(text, (p, size) => RaiseServerEvent(server, @event, (void*)p, size));

        /// <summary>Hands raise a NUL-terminated UTF-8 copy of text and its size, for the call only.</summary>
        internal static int WithUtf8(string text, Func<IntPtr, ulong, int> raise)
        {
            IntPtr p = Marshal.StringToCoTaskMemUTF8(text ?? string.Empty);
            try
            {
                return raise(p, (ulong)System.Text.Encoding.UTF8.GetByteCount(text ?? string.Empty) + 1);
            }
            finally
            {
                Marshal.FreeCoTaskMem(p);
            }
        }

        // Session events come from the remote display, later than the call that started them:
        // they are posted to the synchronization context of the thread that registered.
        public static TokenHandle Session_SetEventCallback(Session* session, void* callback, void* clientData) =>
            SetPostedEventCallback(HostTable.Get(session), session, callback, clientData);

        /// <summary>
        /// Registers an event callback whose events are posted (see Post) to the synchronization
        /// context of the registering thread.
        /// </summary>
        internal static TokenHandle SetPostedEventCallback(HostObject obj, void* native, void* callback, void* clientData)
        {
            obj?.Set("EventContext", System.Threading.SynchronizationContext.Current);
            return SetEventCallback(obj, native, callback, clientData);
        }

        /// <summary>
        /// Runs raise after the current call has returned: on the synchronization context that the
        /// object's callback was registered on, or else on the thread pool.
        /// </summary>
        internal static void Post(HostObject obj, Action raise)
        {
            var context = obj.Get<System.Threading.SynchronizationContext>("EventContext");
            if (context != null)
                context.Post(_ => raise(), null);
            else
                System.Threading.ThreadPool.QueueUserWorkItem(_ => raise());
        }

        internal static void PostSessionEvent(HostObject session, HzEvent @event) =>
            Post(session, () => RaiseSessionEvent(session, @event));

        /// <summary>Calls the session's registered callback, as RaiseServerEvent does for servers.</summary>
        internal static int RaiseSessionEvent(HostObject session, HzEvent @event, void* arg = null, ulong argSize = 0)
        {
            IntPtr function = session.Get<IntPtr>("EventCallback");
            if (function == IntPtr.Zero)
                return 0;
            var callback = Marshal.GetDelegateForFunctionPointer<ElbelixSession.EventCallbackDelegate>(function);
            NativeTypes.SizedBlock16AQ* block = HostTable.NewBlock<NativeTypes.SizedBlock16AQ>(session);
            try
            {
                return callback(block, @event, arg, argSize, (void*)session.Get<IntPtr>("EventClientData"));
            }
            finally
            {
                HostTable.ReleaseBlock(block);
            }
        }

        // ---- connection -------------------------------------------------------------------

        public static bool Connect(Server* server) => HostBroker.Connect(HostTable.Get(server));

        public static bool Disconnect(Server* server, bool fullyLogout) => HostBroker.Disconnect(HostTable.Get(server), fullyLogout);

        public static bool ContinueAuthentication(Server* server) => HostBroker.ContinueAuthentication(HostTable.Get(server));

        public static void AuthenticationCanceled(Server* server) => HostBroker.AuthenticationCanceled(HostTable.Get(server));

        // ---- server state -----------------------------------------------------------------

        public static bool IsLoggedIn(Server* server) => HostTable.Get(server).Get<bool>("LoggedIn");
        public static bool IsAnonymousAuthenticated(Server* server) => HostTable.Get(server).Get<bool>("AnonymousAuthenticated");
        public static bool IsSamlAuthenticated(Server* server) => HostTable.Get(server).Get<bool>("SamlAuthenticated");
        public static bool HasPendingLaunch(Server* server) => HostTable.Get(server).Get<bool>("PendingLaunch");
        public static bool IsLaunchingFailed(Server* server) => HostTable.Get(server).Get<bool>("LaunchingFailed");
        public static bool IsWs1Mode(Server* server) => HostTable.Get(server).Get<bool>("Ws1Mode");
        public static bool IsTitanMode(Server* server) => HostTable.Get(server).Get<bool>("TitanMode");
        public static bool IsReauthAvailable(Server* server) => HostTable.Get(server).Get<bool>("ReauthAvailable");
        public static bool IsItemFoldersEnabled(Server* server) => HostTable.Get(server).Get<bool>("ItemFoldersEnabled");
        public static bool IsShortcutsConfigured(Server* server) => HostBroker.ConfiguredShortcuts(HostTable.Get(server)).Count > 0;
        public static int GetCertificateState(Server* server) => HostTable.Get(server).Get<int>("CertificateState");

        public static sbyte* GetLaunchingUri(Server* server) => Str(server, "LaunchingUri");
        public static sbyte* GetSignedInUser(Server* server) => Str(server, "SignedInUser");
        public static sbyte* GetSignedInUserName(Server* server) => Str(server, "SignedInUserName");
        public static sbyte* GetRefreshToken(Server* server) => Str(server, "RefreshToken");

        private static sbyte* Str(void* native, string key)
        {
            HostObject obj = HostTable.Get(native);
            return obj.Utf8(obj.Get<string>(key));
        }

        // ---- server actions: recorded on the object -------------------------------------------

        public static void CancelLaunchItemConnect(Server* server) => HostTable.Get(server).Set("PendingLaunch", false);
        public static void RetryLaunch(Server* server) => HostTable.Get(server).Set("LaunchingFailed", false);

        public static void DownloadAllIcons(Server* server)
        {
            HostObject obj = HostTable.Get(server);
            obj.Set("IconsDownloaded", true);
            RaiseServerEvent(obj, HzEvent.EventAllIconsReady);
        }

        public static void LockSSO(Server* server)
        {
            HostObject obj = HostTable.Get(server);
            obj.Set("SSOLocked", true);
            RaiseServerEvent(obj, HzEvent.EventLocked);
        }

        public static bool UnlockSSO(Server* server)
        {
            HostObject obj = HostTable.Get(server);
            if (!obj.Get<bool>("SSOLocked"))
                return false;
            RaiseServerEvent(obj, HzEvent.EventUnlocking);
            obj.Set("SSOLocked", false);
            RaiseServerEvent(obj, HzEvent.EventUnlocked);
            return true;
        }

        public static void CancelUnlockSSO(Server* server) => HostTable.Get(server).Set("SSOUnlockCanceled", true);

        public static void RefreshLaunchItemList(Server* server)
        {
            HostObject obj = HostTable.Get(server);
            if (obj.Get<bool>("LoggedIn"))
                RaiseServerEvent(obj, HzEvent.EventLoaded);
        }

        public static void RequestGetAuthStatus(Server* server) => RaiseServerEvent(HostTable.Get(server), HzEvent.EventGetAuthStatusDone);
    }

    internal static unsafe partial class Interop
    {
        // ---- remote contexts (the display side of a session) ----------------------------------

        /// <summary>A new remote context object; the caller owns the returned block.</summary>
        public static NativeTypes.SizedBlock16AT* RemoteContext_Create() => HostTable.NewBlock<NativeTypes.SizedBlock16AT>(HostTable.Create("RemoteContext"));

        // ---- launch items -----------------------------------------------------------------

        public static void LaunchItem_SetIsFavorite(LaunchItem* item, bool value) => HostTable.Get(item).Set("IsFavorite", value);
        public static void LaunchItem_ClearRedirectUrl(LaunchItem* item) => HostTable.Get(item).Values.Remove("RedirectUrl");

        // ---- shortcuts (payload of ShortcutsInstalled) -----------------------------------------

        /// <summary>The shortcut map (key -> list of values) of a shortcuts object.</summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> Shortcuts_GetAll(NativeTypes.SizedBlock16AA* shortcuts)
        {
            var result = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            HostObject obj = HostTable.FromBlock(shortcuts);
            if (obj != null)
                lock (obj.Values)
                    foreach (var kv in obj.Values)
                        if (kv.Value is System.Collections.Generic.List<string> list)
                            result[kv.Key] = new System.Collections.Generic.List<string>(list);
            return result;
        }

        // ---- sessions: getters ------------------------------------------------------------

        private static HostObject S(Session* session) => HostTable.Get(session);

        public static sbyte* Session_GetId(Session* session) => S(session).Utf8(S(session).Get<string>("Id"));
        public static sbyte* Session_GetName(Session* session) => S(session).Utf8(S(session).Get<string>("Name"));
        public static sbyte* Session_GetOriginId(Session* session) => S(session).Utf8(S(session).Get<string>("OriginId"));
        public static HzProtocol Session_GetDesktopProtocol(Session* session) => S(session).Get("Protocol", HzProtocol.Blast);
        public static HzDesktopLayout Session_GetDesktopLayout(Session* session) => S(session).Get("DesktopLayout", HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOWED);
        public static int Session_GetIdleDisconnectTimeout(Session* session) => S(session).Get<int>("IdleDisconnectTimeout");
        public static HzStorageDriveSessionState Session_GetStorageDriveState(Session* session) => S(session).Get<HzStorageDriveSessionState>("StorageDriveState");
        public static HzUsbSessionState Session_GetUsbState(Session* session) => S(session).Get<HzUsbSessionState>("UsbState");
        public static HzRelativeMouseSupportResult Session_IsRelativeMouseSupported(Session* session) => S(session).Get<HzRelativeMouseSupportResult>("RelativeMouseSupported");
        public static bool Session_HasRemotableContent(Session* session) => S(session).Get<bool>("HasRemotableContent");
        public static bool Session_IsApplication(Session* session) => S(session).Get<string>("Type") == "application";
        public static bool Session_IsDesktop(Session* session) => S(session).Get<string>("Type") != "application";
        public static bool Session_IsCollaborationMode(Session* session) => S(session).Get<bool>("CollaborationMode");
        public static bool Session_IsForeverSession(Session* session) => S(session).Get<bool>("ForeverSession");
        public static bool Session_IsMultiLaunchMode(Session* session) => S(session).Get<bool>("MultiLaunchMode");
        public static bool Session_IsRelativeMouseEnabled(Session* session) => S(session).Get<bool>("RelativeMouseEnabled");
        public static bool Session_IsSyncToggleKeysSupported(Session* session) => S(session).Get<bool>("SyncToggleKeysSupported");

        // ---- sessions: setters store the value ----------------------------------------------

        public static void Session_SetDesktopLayout(Session* session, HzDesktopLayout layout) => S(session).Set("DesktopLayout", layout);
        public static void Session_SetFullScreen(Session* session, bool value) => S(session).Set("FullScreen", value);
        public static void Session_SetMultiMon(Session* session, bool value) => S(session).Set("MultiMon", value);
        public static void Session_SetFitToViewer(Session* session, bool value) => S(session).Set("FitToViewer", value);
        public static void Session_SetActivated(Session* session, bool value) => S(session).Set("Activated", value);
        public static void Session_SetSessionEnabled(Session* session, bool value) => S(session).Set("SessionEnabled", value);
        public static void Session_SetRelativeMouseEnabled(Session* session, bool value) => S(session).Set("RelativeMouseEnabled", value);
        public static void Session_EnableLocalIME(Session* session, bool value) => S(session).Set("LocalIME", value);
        public static void Session_SetAutoSyncToggleKeysMode(Session* session, int mode) => S(session).Set("AutoSyncToggleKeysMode", mode);
        public static void Session_RemoteDpiScalingChanged(Session* session, int dpi) => S(session).Set("RemoteDpi", dpi);

        public static bool Session_SetGeolocationRedirectionEnabled(Session* session, bool value)
        {
            S(session).Set("GeolocationRedirection", value);
            return true;
        }

        public static void Session_RemoteResolutionChanged(Session* session, int width, int height)
        {
            S(session).Set("RemoteWidth", width);
            S(session).Set("RemoteHeight", height);
        }

        public static void Session_RegisterHookedHotKey(Session* session, uint key, uint modifier) => S(session).Set("HookedHotKey", ((ulong)modifier << 32) | key);
        public static void Session_RequestGrab(Session* session, uint delayMS) => S(session).Set("Grabbed", true);
        public static void Session_RequestUngrab(Session* session) => S(session).Set("Grabbed", false);

        // ---- sessions: actions recorded; logoff, reset and restart end the broker's record ----

        public static void Session_Logoff(Session* session) => HostBroker.EndSession(S(session));
        public static void Session_Reset(Session* session) => HostBroker.EndSession(S(session));
        public static void Session_Restart(Session* session) => HostBroker.EndSession(S(session));
        public static void Session_SendCAD(Session* session) => S(session).Set("CADSent", S(session).Get<int>("CADSent") + 1);
        public static void Session_SendScreenCapture(Session* session) => S(session).Set("ScreenCaptures", S(session).Get<int>("ScreenCaptures") + 1);
        public static void Session_CancelFileCopyPaste(Session* session) => S(session).Set("FileCopyPasteCanceled", true);
        public static void Session_CancelFileDragDrop(Session* session) => S(session).Set("FileDragDropCanceled", true);
        public static void Session_DisplayConfigurationChanged(Session* session) => S(session).Set("DisplayChanges", S(session).Get<int>("DisplayChanges") + 1);
        public static void Session_WorkAreaChanged(Session* session) => S(session).Set("WorkAreaChanges", S(session).Get<int>("WorkAreaChanges") + 1);
        public static void Session_StateChanged(Session* session) => S(session).Set("StateChanges", S(session).Get<int>("StateChanges") + 1);
    }

    internal static unsafe partial class Module1
    {
        // ---- client update manager (no update server here: actions end as aborted) ----------

        /// <summary>Makes the update manager for the update service url and locale; the caller owns the returned block.</summary>
        public static NativeTypes.SizedBlock16AI* UpdateMgr_Create(string url, string locale)
        {
            HostObject mgr = HostTable.Create("UpdateMgr");
            mgr.Set("Url", url);
            mgr.Set("Locale", locale);
            return HostTable.NewBlock<NativeTypes.SizedBlock16AI>(mgr);
        }

        /// <summary>
        /// Registers callback (cdecl, ElbelixClientUpdater.EventCallbackDelegate) as the update
        /// manager's event callback, replacing any other; null unregisters. Its events are posted to
        /// the synchronization context of the registering thread. Returns the registration's token.
        /// </summary>
        public static TokenHandle UpdateMgr_SetEventCallback(NativeTypes.CdsUpdateMgr* mgr, void* callback, void* clientData) =>
            NativeMethods.SetPostedEventCallback(HostTable.Get(mgr), mgr, callback, clientData);

        /// <summary>
        /// Checks for a new version. There is no update server here: after the call has returned,
        /// the callback gets CDS_EVENT_NO_NEW_VERSION.
        /// </summary>
        public static void UpdateMgr_CheckForUpdates(NativeTypes.CdsUpdateMgr* mgr)
        {
            HostObject obj = HostTable.Get(mgr);
            if (obj != null)
                NativeMethods.Post(obj, () => RaiseUpdaterEvent(obj, HzCdsEvent.CDS_EVENT_NO_NEW_VERSION));
        }

        /// <summary>Calls the update manager's registered callback, as RaiseServerEvent does for servers.</summary>
        internal static int RaiseUpdaterEvent(HostObject mgr, HzCdsEvent @event, void* arg = null, ulong argSize = 0)
        {
            IntPtr function = mgr.Get<IntPtr>("EventCallback");
            if (function == IntPtr.Zero || mgr.Native == null)
                return 0;
            var callback = Marshal.GetDelegateForFunctionPointer<ElbelixClientUpdater.EventCallbackDelegate>(function);
            NativeTypes.SizedBlock16AI* block = HostTable.NewBlock<NativeTypes.SizedBlock16AI>(mgr);
            try
            {
                return callback(block, @event, arg, argSize, (void*)mgr.Get<IntPtr>("EventClientData"));
            }
            finally
            {
                HostTable.ReleaseBlock(block);
            }
        }

        public static void ang(NativeTypes.CdsUpdateMgr* mgr) => HostTable.Get(mgr)?.Set("Action", "Download");
        public static void anh(NativeTypes.CdsUpdateMgr* mgr) => HostTable.Get(mgr)?.Set("Action", "Install");
        public static void ani(NativeTypes.CdsUpdateMgr* mgr) => HostTable.Get(mgr)?.Set("Action", null);

        // ---- logger ------------------------------------------------------------------------

        private static HostObject sLogger;

        /// <summary>The client's logger object.</summary>
        public static void* amh()
        {
            sLogger ??= HostTable.Create("Logger");
            return sLogger.Native;
        }

        /// <summary>Detaches the logger's callback.</summary>
        public static void bkr(void* logger) => HostTable.Get(logger)?.Values.Remove("Callback");

        // ---- memory --------------------------------------------------------------------------

        /// <summary>Another block to the object a block holds (for wrappers built over event payloads).</summary>
        public static T* Block_Copy<T>(T* block) where T : unmanaged => HostTable.CopyBlock(block);

        /// <summary>Releases a block; the object goes with its last block.</summary>
        public static void Block_Release(void* block) => HostTable.ReleaseBlock(block);

        public static void atb(NativeTypes.NativeMemoryBlock* block) => HostTable.ReleaseBlock(block);
        public static void bai(NativeTypes.NativeObject* block) => HostTable.ReleaseBlock(block);

        // ---- USB devices -------------------------------------------------------------------

        public static int bpb(UsbDevice* device) => HostTable.Get(device).Get<int>("State");

        public static bool bpc(UsbDevice* device)
        {
            Interop.SetUsbDeviceState(HostTable.Get(device), ElbelixUsbDeviceState.Shared);
            return true;
        }

        public static bool bpd(UsbDevice* device)
        {
            Interop.SetUsbDeviceState(HostTable.Get(device), ElbelixUsbDeviceState.Unshared);
            return true;
        }

        // ---- Win32 (real user32 on Windows; no windows elsewhere) ------------------------------

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        private static extern int IsWindow32(HWND__* hwnd);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
        private static extern void* SetWindowLongPtr32(HWND__* hwnd, int index, void* value);

        [DllImport("user32.dll", EntryPoint = "DefWindowProcW")]
        private static extern void* DefWindowProc32(HWND__* hwnd, uint message, void* wParam, void* lParam);

        public static int IsWindow(HWND__* hwnd) => OperatingSystem.IsWindows() && hwnd != null ? IsWindow32(hwnd) : 0;

        public static void* SetWindowLongPtrW(HWND__* hwnd, int index, void* value) => OperatingSystem.IsWindows() ? SetWindowLongPtr32(hwnd, index, value) : null;

        public static void* DefWindowProcW(HWND__* hwnd, uint message, void* wParam, void* lParam) => OperatingSystem.IsWindows() ? DefWindowProc32(hwnd, message, wParam, lParam) : null;
    }
}
