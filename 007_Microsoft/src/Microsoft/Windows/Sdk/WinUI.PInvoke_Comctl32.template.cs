/*
 * Imports ImageList_Destroy from ComCtl32, searched for only in System32, to free an image-list
 * handle.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("ComCtl32", ExactSpelling = true)]
        public static extern BOOL ImageList_Destroy(HIMAGELIST himl);
    }
}
