/*
 * Declares Gdi32 imports for deleting device contexts and GDI objects and for reading device
 * capabilities. It adds a GetDeviceCaps overload that takes a SafeHandle and holds a reference on
 * it around the native call, so the handle cannot be released while the call runs.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Gdi32", ExactSpelling = true)]
        public static extern BOOL DeleteDC(HDC hdc);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Gdi32", ExactSpelling = true)]
        public static extern int GetDeviceCaps(HDC hdc, GetDeviceCaps_indexFlags index);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Gdi32", ExactSpelling = true)]
        public static extern BOOL DeleteObject(HGDIOBJ ho);

        public static int GetDeviceCaps(SafeHandle hdc, GetDeviceCaps_indexFlags index)
        {
            bool hdcAddRef = false;
            try
            {
                HDC hdcLocal;
                if (hdc != null)
                {
                    // DangerousAddRef sets hdcAddRef only after the count is raised. If it throws,
                    // the flag stays false and finally skips the release.
                    hdc.DangerousAddRef(ref hdcAddRef);
                    hdcLocal = (HDC)hdc.DangerousGetHandle();
                }
                else
                {
                    // A null SafeHandle is sent as a zero HDC rather than raising an exception.
                    hdcLocal = default(HDC);
                }
                return GetDeviceCaps(hdcLocal, index);
            }
            finally
            {
                if (hdcAddRef)
                {
                    hdc.DangerousRelease();
                }
            }
        }
    }
}
