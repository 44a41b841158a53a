/*
 * Keeps one process-wide ElbelixClient that runs work on its own STA thread through a WPF
 * Dispatcher and reads client settings straight out of native memory. InitAsync starts the thread,
 * and Invoke, InvokeAsync, ExitAsync and RequestShutdown all go through mDispatcher, so they
 * depend on it having been assigned first. Nearly every property reads at a fixed offset from the
 * pointer returned by Module1.agp(): a one-byte flag, a 32-bit integer, a string buffer or a list
 * of string buffers. Text is turned into a .NET string with ManagedString.UTF8(). Native events
 * come in through OnEventCallback, which turns a partner shutdown request into a raise of
 * PartnerAppShutDownClient.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK {
    public partial class ElbelixClient : IDisposable {
        /// <summary>
        /// The single shared instance, created by the static constructor and handed out by
        /// Current(), so every caller works on the same object and the same UI thread fields.
        /// </summary>
        private static ElbelixClient mCurrent;
        private NativeCallbackHolder mEventCallback;
        private System.Windows.Threading.Dispatcher mDispatcher;
        private System.Threading.Thread mUIThread;
        private ElbelixEventT<bool> mPartnerAppShutDownClient;

        /// <summary>
        /// Runs once, before the type is first used, so Current() never returns null.
        /// </summary>
        static ElbelixClient() {
            mCurrent = new ElbelixClient();
        }

        private void Constructor() {}

        public static ElbelixClient Current() {
            return mCurrent;
        }

        public void InitAsync() {
            // Both fields must still be null, so a second call after the thread exists does
            // nothing and never starts a second UI thread.
            if (mUIThread == null && mDispatcher == null) {
                var thread = new System.Threading.Thread(UIThreadProc);
                mUIThread = thread;
                // The apartment state has to be set before Start, because it cannot be changed
                // once the thread is running, and WPF dispatchers and windows need an STA thread.
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                mUIThread.Name = "Elbelix Main UI Thread";
                mUIThread.Start();
            }
        }

        public void ExitAsync() {
            // Does nothing if InitAsync never ran. Otherwise it queues the dispatcher shutdown at
            // Normal priority and returns without waiting for the thread to end.
            if (mUIThread != null) mDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void Invoke(System.Action action) {
            // Blocks the calling thread until the action has run on the UI thread, and an
            // exception from the action is rethrown to the caller. If mDispatcher is still null,
            // the call throws NullReferenceException.
            mDispatcher.Invoke(action);
        }

        public void InvokeAsync(System.Action action) {
            object[] args = new object[0];
            // Queues the action and returns at once. The empty array fills the params argument, so
            // the action gets no arguments.
            mDispatcher.BeginInvoke(action, args);
        }

        public void RequestShutdown() {
            // Same shutdown request as ExitAsync but without the mUIThread check, so it needs
            // mDispatcher to be set already.
            mDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Each call asks the native side again and decodes the returned bytes as UTF-8, so the
        /// result is never cached. HostName, IpAddress and MacAddress work the same way.
        /// </summary>
        public unsafe string Domain() {
            return new ManagedString(Module1.CdkClientInfo_GetDomain()).UTF8();
        }
        public unsafe string HostName() {
            return new ManagedString(Module1.CdkClientInfo_GetHostname()).UTF8();
        }

        public unsafe string IpAddress() {
            return new ManagedString(Module1.CdkClientInfo_GetIpAddress()).UTF8();
        }

        public unsafe string MacAddress() {
            return new ManagedString(Module1.CdkClientInfo_GetMacAddress()).UTF8();
        }

        public unsafe bool LaunchedByPartnerAPI {
            // U1 marshals the bool as a single byte. The getter returns true when the byte at
            // offset 772 of the native block is nonzero.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[772] != 0;
            }
        }

        public unsafe ElbelixCertificateMode CertificateMode {
            get {
                // Indexing an int pointer at 13 reads the 32-bit value at byte offset 52 (13 × 4).
                // The value is cast without a range check, so a number with no matching
                // ElbelixCertificateMode member passes through unchanged.
                return ((ElbelixCertificateMode)(((int*)Module1.agp())[13]));
            }
        }

        public unsafe bool EnableDamageOverlays {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // The flags from here through AllowConvertNormalWindowToMenu sit at byte offsets
                // 524 to 604, 8 bytes apart, and each one reads a single byte where any nonzero
                // value means true.
                return ((byte*)Module1.agp())[524] != 0;
            }
        }
        public unsafe bool EnableMoveDrivenHostDrag {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[532] != 0;
            }
        }

        public unsafe bool EnableTitlebarHostDrag {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[540] != 0;
            }
        }

        public unsafe bool EnableOptimizedWindowResize {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[548] != 0;
            }
        }

        public unsafe bool EnableNotificationAreaRedirection {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[556] != 0;
            }
        }

        public unsafe bool EnableAeroPeek {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[564] != 0;
            }
        }

        public unsafe bool ForceFloatingLanguageBarOff {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[572] != 0;
            }
        }

        public unsafe bool GHIMessagesOverMKSControl {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[580] != 0;
            }
        }

        public unsafe bool AlwaysRespectTopMostWindowStyle {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[588] != 0;
            }
        }

        public unsafe bool RefreshDesktopIcons {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[596] != 0;
            }
        }

        public unsafe bool AllowConvertNormalWindowToMenu {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[604] != 0;
            }
        }

        public unsafe string IpProtocolUsage {
            get {
                // The string field begins 304 bytes into the native block. The same layout is read
                // by D3DRenderer, DesktopIcon, ApplicationIcon, CipherString,
                // BENITServerConnectionMode and VirtualChannelDLLs at their own offsets.
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 304);
                sbyte* text = (sbyte*)buffer;
                // When the 32-bit value 20 bytes into the buffer is 16 or more, the first field
                // holds a pointer to the text. Below that, for example at 15, the characters are
                // read in place from the start of the buffer.
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }
        
        public unsafe bool EnableFIPSMode {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[384] != 0;
            }
        }

        public unsafe bool ForceUnityPaused {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[392] != 0;
            }
        }

        public unsafe bool ForceUnityOff {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[400] != 0;
            }
        }

        public unsafe string D3DRenderer {
            get {
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 408);
                sbyte* text = (sbyte*)buffer;
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }
        
        public unsafe bool EventBasedScrollingEnabled {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[460] != 0;
            }
        }
        
        public unsafe bool EnableHardwareVideo {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[468] != 0;
            }
        }

        public unsafe bool EnableDecoderWatermark {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[476] != 0;
            }
        }

        public unsafe bool EnableSoftKeypad {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[612] != 0;
            }
        }

        public unsafe bool AllowClientH264 {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[484] != 0;
            }
            set { ((byte*)Module1.agp())[484] = (byte)(value ? 1 : 0); }
        }

        public unsafe bool AllowClientH264YUV444 {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[492] != 0;
            }
            set { ((byte*)Module1.agp())[492] = (byte)(value ? 1 : 0); }
        }

        public unsafe bool AllowClientHEVC {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[500] != 0;
            }
            set { ((byte*)Module1.agp())[500] = (byte)(value ? 1 : 0); }
        }

        public unsafe bool AllowClientHDR {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[508] != 0;
            }
            set { ((byte*)Module1.agp())[508] = (byte)(value ? 1 : 0); }
        }

        public unsafe bool BlastAllowProxy {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[444] != 0;
            }
            set { ((byte*)Module1.agp())[444] = (byte)(value ? 1 : 0); }
        }
        
        public unsafe string[] ServersTrustedForCreds {
            get {
                std.NativeStringList* list = (std.NativeStringList*)((byte*)Module1.agp() + 332);
                // The two 32-bit values at the start of the list are subtracted, and the
                // difference is divided by the 24-byte element size. For example, values 1000 and
                // 1072 give (1072 − 1000) / 24 = 3 strings.
                int count = (int)((*(long*)((byte*)list + 8) - *(long*)list) / 24);
                if (count > 0) {
                    string[] array = new string[count];
                    int index = 0;
                    int offset = 0;
                    do {
                        // Each element's address is the first value plus a running offset that
                        // grows by 24, so element 2 is read at first value + 48.
                        std.NativeStringBuffer* item = (std.NativeStringBuffer*)(*(long*)list + offset);
                        sbyte* text = (sbyte*)item;
                        // Each element uses the same inline-or-pointer test as the single string
                        // properties.
                        if (16u <= *(uint*)((byte*)item + 20)) text = *(sbyte**)item;
                        array[index] = new ManagedString(text).UTF8();
                        index++;
                        offset += 24;
                    }
                    while (index < count);
                    return array;
                }

                // An empty list gives null rather than an empty array, so callers must check for
                // null before enumerating.
                return null;
            }
        }
        
        public unsafe string DesktopIcon {
            get {
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 636);
                sbyte* text = (sbyte*)buffer;
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }

        public unsafe string ApplicationIcon {
            get {
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 664);
                sbyte* text = (sbyte*)buffer;
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }
        
        public unsafe string CipherString {
            get {
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 108);
                sbyte* text = (sbyte*)buffer;
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }
        
        public unsafe bool IgnoreRevocation {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[60] != 0;
            }
        }
        
        public unsafe bool SSLProxyAllowed {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[136] != 0;
            }
        }
        
        public unsafe bool TLSv1_1Disabled {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[92] != 0;
            }
        }
        
        public unsafe bool TLSv1_2Disabled {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[100] != 0;
            }
        }
        
        public unsafe ElbelixAudioOutDeviceSelectOption AudioOutDeviceSelectOption {
            get {
                // The native enum value is cast directly to ElbelixAudioOutDeviceSelectOption, so
                // the two enums must keep matching numeric values.
                return (ElbelixAudioOutDeviceSelectOption)Module1.atp(Module1.agp());
            }
            set {
                // The setter casts the managed value back to the native enum and passes it to
                // Module1.atq together with the same native block pointer.
                Module1.atq(Module1.agp(), (evteto.elbelix.client.HzAudioOutDeviceSelectOption)value);
            }
        }
        
        public unsafe string BENITServerConnectionMode {
            get {
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 700);
                sbyte* text = (sbyte*)buffer;
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }
        
        public unsafe uint BENITServerTcpConnectCount {
            get {
                // Index 182 reads the 32-bit value at byte offset 728 and reinterprets it as
                // unsigned, so a stored −1 comes back as 4294967295. BENITServerUdpSendCount reads
                // index 184, which is byte offset 736.
                return (uint)((int*)Module1.agp())[182];
            }
        }
        
        public unsafe uint BENITServerUdpSendCount {
            get {
                return (uint)((int*)Module1.agp())[184];
            }
        }
        
        public unsafe bool AllowDataSharing {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                // Write-only property: true is sent to Module1.atr as 1 and false as 0, and there
                // is no getter to read the value back. ClientInfoSkipMachineDNEnabled does the
                // same through Module1.ats.
                Module1.atr(Module1.agp(), value ? 1 : 0);
            }
        }

        public unsafe bool ClientInfoSkipMachineDNEnabled {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                Module1.ats(Module1.agp(), value ? 1 : 0);
            }
        }

        public unsafe string VirtualChannelDLLs {
            get {
                std.NativeStringBuffer* buffer = (std.NativeStringBuffer*)((byte*)Module1.agp() + 780);
                sbyte* text = (sbyte*)buffer;
                if (16u <= *(uint*)((byte*)buffer + 20)) text = *(sbyte**)buffer;
                return new ManagedString(text).UTF8();
            }
        }
        
        public unsafe bool NoTSCAddins {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // NoTSCAddins and NoEvteToAddins read byte flags at offsets 808 and 816.
                return ((byte*)Module1.agp())[808] != 0;
            }
        }
        
        public unsafe bool NoEvteToAddins {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[816] != 0;
            }
            set { ((byte*)Module1.agp())[816] = (byte)(value ? 1 : 0); }
        }

        public unsafe uint MouseMoveMaxLatencyMsec {
            get {
                // Index 155 reads the 32-bit value at byte offset 620 (155 × 4).
                // BlastCloseTimeoutMsec uses index 129, which is byte offset 516.
                return (uint)((int*)Module1.agp())[155];
            }
        }
        
        public unsafe bool AllowSplitMKSWindow {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return ((byte*)Module1.agp())[628] != 0;
            }
        }
        
        public virtual ElbelixEventT<bool> PartnerAppShutDownClient {
            get {
                // The backing field is passed by reference to ElbelixEventT<bool>.GetEvent, and
                // its result is what OnEventCallback raises.
                return ElbelixEventT<bool>.GetEvent(ref mPartnerAppShutDownClient);
            }
        }
        
        public unsafe uint BlastCloseTimeoutMsec {
            get {
                return (uint)((int*)Module1.agp())[129];
            }
        }
        
        private unsafe int OnEventCallback(evteto.elbelix.client.@internal.Client* client, evteto.elbelix.client.HzEvent @event, void* args, uint argSize, void* clientData) {
            // Only the partner shutdown event is handled here. Every other event is ignored, and
            // the method returns 0 for all events.
            if (@event == evteto.elbelix.client.HzEvent.PartnerAppShutDownClient) {
                // The first byte pointed to by args is read as the event's bool payload, where
                // nonzero means true. argSize is not checked, so native code must pass at least
                // one byte.
                PartnerAppShutDownClient.Raise(*(byte*)args != 0);
            }
            return 0;
        }

        /// <summary>
        /// Cdecl makes the native caller use the C calling convention when it invokes a delegate of
        /// this type, and its parameters match OnEventCallback.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public unsafe delegate int EventCallbackDelegate(evteto.elbelix.client.@internal.Client* client, evteto.elbelix.client.HzEvent @event, void* arg, uint argSize, void* clientData);

        /// <summary>
        /// Holds no cleanup of its own, so disposing releases nothing held by this class.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        }
        
        public void Dispose() {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this instance after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
