/*
 * Declares the DwmApi entry that reads a window attribute into a caller-supplied buffer of
 * cbAttribute bytes, with the DLL loaded only from System32.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("DwmApi", ExactSpelling = true)]
        public static extern HRESULT DwmGetWindowAttribute(HWND hwnd, uint dwAttribute, void* pvAttribute, uint cbAttribute);
    }
}
