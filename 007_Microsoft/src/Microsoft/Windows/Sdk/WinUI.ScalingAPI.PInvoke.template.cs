/*
 * Wraps GetDpiForMonitor so callers receive both DPI values as out parameters. Both are pinned
 * during the native call, which writes into them directly.
 */
namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        public static HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY)
        {
            fixed (uint* dpiY2 = &dpiY)
            fixed (uint* dpiX2 = &dpiX)
            {
                return GetDpiForMonitor(hmonitor, dpiType, dpiX2, dpiY2);
            }
        }
    }
}
