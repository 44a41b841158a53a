/*
 * Declares GDI's GetDeviceCaps, which returns one capability of a device context chosen by index.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Gdi;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Gdi32", ExactSpelling = true)]
    public static extern int GetDeviceCaps(HDC hdc, GET_DEVICE_CAPS_INDEX index);
}
