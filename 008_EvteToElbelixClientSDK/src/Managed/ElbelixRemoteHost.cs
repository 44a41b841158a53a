using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// The WPF element that shows a session's remote display: a child window of the viewer window
    /// in which the remote context draws.
    /// </summary>
    public class ElbelixRemoteHost : HwndHost
    {
        private const uint WS_CHILD = 0x40000000;
        private const uint WS_VISIBLE = 0x10000000;
        private const uint WS_CLIPCHILDREN = 0x02000000;

        private readonly IElbelixRemoteContext mRemoteContext;
        private RemoteHostWindow mWindow;

        public ElbelixRemoteHost(IElbelixRemoteContext remoteContext)
        {
            mRemoteContext = remoteContext;
        }

        /// <summary>
        /// True while WPF content is drawn over the remote display (overlays, adorners).
        /// </summary>
        public bool IsOffscreenMode { get; set; }

        /// <summary>
        /// Creates the child window under the viewer window and hands both to the remote context.
        /// </summary>
        public unsafe void Create(IntPtr parent)
        {
            mWindow = NativeWindow.Create("ElbelixRemoteHost", WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN, 0, 0, 0, 0, 0, parent);
            mRemoteContext.TopWindow = (HWND__*) parent;
            mRemoteContext.RemoteWindow = mWindow.Hwnd;
        }

        public void ResizeRemoteControl(int width, int height)
        {
            Width = width;
            Height = height;
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            return new HandleRef(this, mWindow.Handle);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            mWindow?.Dispose();
            mWindow = null;
        }
    }
}
