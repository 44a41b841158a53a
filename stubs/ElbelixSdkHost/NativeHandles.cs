/*
 * Stand-in for the native client library: the small native holder types the SDK keeps (callback
 * registration tokens, the launch-item and RDP-settings handles, the Win32 window class).
 * Written from the SDK's callers only.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// A callback registration: which object the callback was handed to. Copies share the
    /// registration; disposing a copy forgets it in that copy only.
    /// </summary>
    internal sealed class TokenHandle : IDisposable
    {
        public TokenHandle()
        {
        }

        public TokenHandle(TokenHandle that)
        {
            Object = that == null ? IntPtr.Zero : that.Object;
        }

        /// <summary>The native object (Server*, ...) the callback is registered on; zero when none.</summary>
        public IntPtr Object { get; set; }

        [SpecialName]
        public TokenHandle op_Assign(TokenHandle that)
        {
            Object = that == null ? IntPtr.Zero : that.Object;
            return this;
        }

        public void Dispose()
        {
            Object = IntPtr.Zero;
        }
    }

    /// <summary>A launch item (entitlement) held through its block, like NativeServerHandle.</summary>
    public sealed unsafe class NativeEntitlementHandle : IDisposable
    {
        private NativeTypes.SizedBlock16AN* mPtr;

        public NativeEntitlementHandle()
        {
        }

        [SpecialName]
        public NativeEntitlementHandle op_Assign(NativeTypes.SizedBlock16AN* ptr)
        {
            Reset(ptr);
            return this;
        }

        public void Reset(NativeTypes.SizedBlock16AN* ptr)
        {
            if (mPtr != ptr)
                HostTable.ReleaseBlock(mPtr);
            mPtr = ptr;
        }

        [SpecialName]
        public LaunchItem* op_MemberSelection()
        {
            LaunchItem* result = *(LaunchItem**)mPtr;
            GC.KeepAlive(this);
            return result;
        }

        public NativeTypes.SizedBlock16AN* Get() => mPtr;

        public void Dispose()
        {
            Reset(null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The RDP settings of a session (ElbelixRdpSettings reads and writes its fields in place). The
    /// session owns the block; disposing only lets go of it.
    /// </summary>
    public sealed unsafe class gz : IDisposable
    {
        private NativeTypes.RdpSettingsBlock* mPtr;

        public gz(NativeTypes.RdpSettingsBlock* settings)
        {
            mPtr = settings;
        }

        [SpecialName]
        public NativeTypes.RdpSettingsBlock* op_MemberSelection() => mPtr;

        public void Dispose()
        {
            mPtr = null;
        }
    }

    /// <summary>
    /// The USB device's event callback (ElbelixUsbDevice.EventCallbackDelegate); disposing it
    /// removes its registration (set_Token) from the device.
    /// </summary>
    internal sealed class UsbEventCallback : IDisposable
    {
        private ElbelixUsbDevice.EventCallbackDelegate delegation;
        private TokenHandle token;

        public UsbEventCallback(ElbelixUsbDevice.EventCallbackDelegate callback)
        {
            delegation = callback;
        }

        public unsafe void* GetFunction() => delegation == null ? null : Marshal.GetFunctionPointerForDelegate(delegation).ToPointer();

        [SpecialName]
        public void set_Token(TokenHandle value) => token = value;

        public unsafe void Dispose()
        {
            if (token != null && delegation != null)
                Interop.UsbDevice_RemoveEventCallback(token, GetFunction());
            token = null;
            delegation = null;
        }
    }

    /// <summary>A managed callback handed to the native side (the client's event callback).</summary>
    internal sealed class NativeCallbackHolder : IDisposable
    {
        private Delegate delegation;

        public NativeCallbackHolder(Delegate callback)
        {
            delegation = callback;
        }

        public unsafe void* GetFunction() => delegation == null ? null : Marshal.GetFunctionPointerForDelegate(delegation).ToPointer();

        public void Dispose() => delegation = null;
    }

    /// <summary>The client's connection to the library (ElbelixConnection).</summary>
    public sealed class ConnectionHandle : IDisposable
    {
        /// <summary>
        /// Goes on with the held-back connection; null once it is gone. The stand-in broker holds
        /// no connection back, so nothing sets it yet.
        /// </summary>
        internal System.Func<bool> Proceed;

        public void Dispose()
        {
            Proceed = null;
        }
    }

    /// <summary>
    /// The Win32 window class of the remote display windows: on Windows a real class whose first
    /// message hands the window to its RemoteHostWindow; elsewhere there are no windows.
    /// </summary>
    internal sealed unsafe class WindowClass
    {
        private const string ClassName = "ElbelixRemoteHostWindow";
        private static NativeWndProc sFirstMessage;
        private bool mRegistered;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WNDCLASSW
        {
            public uint style;
            public IntPtr lpfnWndProc;
            public int cbClsExtra, cbWndExtra;
            public IntPtr hInstance, hIcon, hCursor, hbrBackground;
            public string lpszMenuName, lpszClassName;
        }

        [DllImport("user32.dll", EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode)]
        private static extern ushort RegisterClass32(ref WNDCLASSW wndClass);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowExW(uint exStyle, string className, string windowName, uint style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandleW(string name);

        public void RegisterClassW()
        {
            if (mRegistered || !OperatingSystem.IsWindows())
                return;
            sFirstMessage = FirstMessage;
            var wc = new WNDCLASSW
            {
                lpfnWndProc = Marshal.GetFunctionPointerForDelegate(sFirstMessage),
                hInstance = GetModuleHandleW(null),
                lpszClassName = ClassName,
            };
            RegisterClass32(ref wc);
            mRegistered = true;
        }

        public RemoteHostWindow Create(string windowName, uint style, uint exStyle, int x, int y, int width, int height, IntPtr parent)
        {
            var window = new RemoteHostWindow();
            if (!OperatingSystem.IsWindows())
                return window;
            GCHandle handle = GCHandle.Alloc(window);
            try
            {
                CreateWindowExW(exStyle, ClassName, windowName, style, x, y, width, height, parent, IntPtr.Zero, GetModuleHandleW(null), GCHandle.ToIntPtr(handle));
            }
            finally
            {
                handle.Free();
            }
            return window;
        }

        // WM_NCCREATE (0x81) carries CREATESTRUCTW, whose first field is lpCreateParams.
        private static long FirstMessage(HWND__* hwnd, uint message, ulong wParam, long lParam)
        {
            if (message == 0x81 && lParam != 0 && GCHandle.FromIntPtr(*(IntPtr*)lParam).Target is NativeWindow window)
                return window.InitializeFromFirstMessage(hwnd, message, wParam, lParam);
            return (long)Module1.DefWindowProcW(hwnd, message, (void*)wParam, (void*)lParam);
        }
    }
}
