/*
 * Binds two Shcore DPI queries and adds an overload for each that takes out arguments and pins
 * them with fixed, so the native call writes straight into the caller's variables. The SafeHandle
 * overload also holds a reference on the handle for the length of the call.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.HiDpi;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shcore", ExactSpelling = true)]
    public static extern HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, uint* dpiX, uint* dpiY);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shcore", ExactSpelling = true)]
    public static extern HRESULT GetProcessDpiAwareness(HANDLE hprocess, PROCESS_DPI_AWARENESS* value);

    /// <summary>
    /// dpiX and dpiY are in dots per inch (96 is 100% scaling), not a scale factor.
    /// </summary>
    public static HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY)
    {
        // Pinning keeps the out variables at fixed addresses while native code writes them.
        fixed (uint* dpiXLocal = &dpiX)
        fixed (uint* dpiYLocal = &dpiY)
        {
            return GetDpiForMonitor(hmonitor, dpiType, dpiXLocal, dpiYLocal);
        }
    }

    /// <summary>
    /// A null hprocess asks about the current process.
    /// </summary>
    public static HRESULT GetProcessDpiAwareness(SafeHandle hprocess, out PROCESS_DPI_AWARENESS value)
    {
        // Set by DangerousAddRef only if a reference was taken, so finally releases exactly what
        // was acquired, even if AddRef throws.
        bool hprocessAddRef = false;
        try
        {
            HANDLE hprocessLocal;
            if (hprocess is not null)
            {
                hprocess.DangerousAddRef(ref hprocessAddRef);
                hprocessLocal = (HANDLE)hprocess.DangerousGetHandle();
            }
            else
            {
                // A zero HANDLE is what stands for the current process.
                hprocessLocal = default;
            }

            fixed (PROCESS_DPI_AWARENESS* valueLocal = &value)
            {
                return GetProcessDpiAwareness(hprocessLocal, valueLocal);
            }
        }
        finally
        {
            if (hprocessAddRef)
            {
                // Balances the AddRef, letting the handle close again once the call is done.
                hprocess.DangerousRelease();
            }
        }
    }
}
