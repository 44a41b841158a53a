/*
 * Gives a notify icon a hidden window whose messages are all forwarded to the icon's WndProc. The
 * constructor parents that window to the application's main window, so the main window must
 * already have a handle. Close posts WM_CLOSE and then drops both references without disposing
 * them, while Dispose disposes them. Whichever runs first sets Disposed, which makes the other a
 * no-op.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace EvteTo.Elbelix.Client.Controls
{
    internal class NotifyIconSink : IDisposable
    {
        private const uint WM_CLOSE = 0x0010;

        internal HwndSource HwndSource;
        internal NotifyIcon Reference;

        public static NotifyIconSink Empty { get; private set; }
        static NotifyIconSink()
        {
            Empty = new NotifyIconSink();
        }
        public IntPtr Handle
        {
            get
            {
                return HwndSource == null ? IntPtr.Zero : HwndSource.Handle;
            }
        }
        private NotifyIconSink() { }
        public NotifyIconSink(NotifyIcon component)
        {
            Reference = component;

            // Every style, position and size argument is zero and the name is null, so the window
            // is never shown and only supplies a handle and a message target.
            HwndSource = new HwndSource(0, 0, 0, 0, 0, null, new WindowInteropHelper(Application.Current.MainWindow).Handle);
            HwndSource.AddHook(new HwndSourceHook(WndProc));
        }

        ~NotifyIconSink()
        {
            Close();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The hook always returns zero, and the icon decides through the handled flag whether
            // WPF treats the message as handled.
            Reference?.WndProc(HwndSource, msg, wParam, lParam, ref handled);
            return IntPtr.Zero;
        }

        internal void Close()
        {
            if (HwndSource != null && HwndSource.Handle != IntPtr.Zero)
            {
                PInvoke.PostMessage(new HWND(HwndSource.Handle), WM_CLOSE, default, default);
            }
            Dispose(false);
        }

        public bool Disposed { get; private set; }
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    HwndSource?.Dispose();
                    Reference?.Dispose();
                }
                HwndSource = null;
                Reference = null;
                Disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
