/*
 * Stops a window from repainting while a using block runs, then forces one full repaint when the
 * block ends. A window that is not visible on entry is left alone and gets no repaint on disposal.
 */
using System;
using Windows.Win32;
using Windows.Win32.Foundation;
using static Windows.Win32.PInvoke;

namespace EvteTo.Elbelix.Client.Controls.Primitives
{
    internal class SuppressRedrawScope : IDisposable
    {
        private const uint WM_SETREDRAW = 0x000B;

        private readonly HWND hwnd;
        private readonly bool suppressedRedraw;

        public SuppressRedrawScope(HWND hwnd)
        {
            this.hwnd = hwnd;
            if ((GetWindowLong(hwnd, Windows.Win32.UI.WindowsAndMessaging.WINDOW_LONG_PTR_INDEX.GWL_STYLE) & (int)Windows.Win32.UI.WindowsAndMessaging.WINDOW_STYLE.WS_VISIBLE) != 0)
            {
                SetRedraw(false);
                this.suppressedRedraw = true;
            }
        }

        public void Dispose()
        {
            if (this.suppressedRedraw)
            {
                SetRedraw(true);
                // Invalidates the client area, the frame and every child window, so that changes
                // made while painting was off are drawn.
                RedrawWindow(hwnd, null, null, Windows.Win32.Graphics.Gdi.REDRAW_WINDOW_FLAGS.RDW_INVALIDATE | Windows.Win32.Graphics.Gdi.REDRAW_WINDOW_FLAGS.RDW_ALLCHILDREN | Windows.Win32.Graphics.Gdi.REDRAW_WINDOW_FLAGS.RDW_FRAME);
            }
        }

        private void SetRedraw(bool state)
        {
            // Convert.ToUInt32 turns true into a wParam of 1 and false into 0.
            SendMessage(hwnd, WM_SETREDRAW, new WPARAM(Convert.ToUInt32(state)), default);
        }
    }
}
