using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dwm;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    /// <summary>
    /// cbAttribute must be the exact size of the value the attribute takes, for example 16 for the
    /// RECT of DWMWA_EXTENDED_FRAME_BOUNDS; a wrong size fails with E_INVALIDARG.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("DwmApi", ExactSpelling = true)]
    public static extern HRESULT DwmGetWindowAttribute(HWND hwnd, DWMWINDOWATTRIBUTE dwAttribute, void* pvAttribute, uint cbAttribute);

    /// <summary>
    /// Same size rule as DwmGetWindowAttribute: a BOOL attribute such as
    /// DWMWA_TRANSITIONS_FORCEDISABLED takes 4 bytes.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("DwmApi", ExactSpelling = true)]
    public static extern HRESULT DwmSetWindowAttribute(HWND hwnd, DWMWINDOWATTRIBUTE dwAttribute, void* pvAttribute, uint cbAttribute);
}
