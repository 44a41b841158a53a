/*
 * Turns off the window's DWM transition animations while a using block runs: the attribute is set
 * on construction and cleared on disposal.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace EvteTo.Elbelix.Client.Controls.Primitives
{
    internal class SuppressTransitionsScope : IDisposable
    {
        private readonly HWND hwnd;

        public SuppressTransitionsScope(HWND hwnd)
        {
            this.hwnd = hwnd;
            DisableTransitions(true);
        }

        public void Dispose()
        {
            DisableTransitions(false);
        }

        private unsafe void DisableTransitions(bool disabled)
        {
            BOOL value = disabled;
            // The returned HRESULT is discarded, and the size passed is that of the 4-byte BOOL.
            _ = PInvoke.DwmSetWindowAttribute(hwnd, Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE.DWMWA_TRANSITIONS_FORCEDISABLED, &value, (uint)Marshal.SizeOf(typeof(BOOL)));
        }
    }
}
