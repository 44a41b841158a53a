/*
 * Imports GetDpiForMonitor from the shcore scaling API set. It writes the X and Y DPI through the
 * two pointers and reports failure through the HRESULT.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("api-ms-win-shcore-scaling-l1-1-1", ExactSpelling = true)]
        public static extern HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, uint* dpiX, uint* dpiY);
    }
}
