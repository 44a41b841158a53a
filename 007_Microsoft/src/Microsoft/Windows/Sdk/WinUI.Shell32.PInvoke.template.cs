/*
 * Declares Shell32 imports that split a command line into arguments, get file information and
 * fetch a system image list. Each has an overload that takes a managed string or in/out
 * parameters, pins them with fixed and forwards to the pointer form.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Shell32", EntryPoint = "CommandLineToArgvW", ExactSpelling = true, SetLastError = true)]
        public static extern PWSTR* CommandLineToArgv(PCWSTR lpCmdLine, int* pNumArgs);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Shell32", EntryPoint = "SHGetFileInfoW", ExactSpelling = true)]
        public static extern nuint SHGetFileInfo(
            PCWSTR pszPath,
            FILE_FLAGS_AND_ATTRIBUTES dwFileAttributes,
            [Optional] SHFILEINFOW* psfi,
            uint cbFileInfo,
            SHGFI_FLAGS uFlags);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Shell32", ExactSpelling = true)]
        public static extern HRESULT SHGetImageList(int iImageList, Guid* riid, void** ppvObj);

        /// <summary>
        /// The returned array of argument pointers is native memory that the caller frees with one
        /// LocalFree call, which PInvoke also declares. pNumArgs receives the number of entries.
        /// </summary>
        public static PWSTR* CommandLineToArgv(string lpCmdLine, out int pNumArgs)
        {
            fixed (int* pNumArgsLocal = &pNumArgs)
            fixed (char* lpCmdLineLocal = lpCmdLine)
            {
                return CommandLineToArgv((PCWSTR)lpCmdLineLocal, pNumArgsLocal);
            }
        }

        public static nuint SHGetFileInfo(
            string pszPath,
            FILE_FLAGS_AND_ATTRIBUTES dwFileAttributes,
            SHFILEINFOW* psfi,
            uint cbFileInfo,
            SHGFI_FLAGS uFlags)
        {
            // Using fixed on a null string yields a null pointer, so a null pszPath reaches native
            // code as a null PCWSTR.
            fixed (char* pszPathLocal = pszPath)
            {
                return SHGetFileInfo((PCWSTR)pszPathLocal, dwFileAttributes, psfi, cbFileInfo, uFlags);
            }
        }

        public static HRESULT SHGetImageList(int iImageList, in Guid riid, out void* ppvObj)
        {
            // The interface pointer is written through the pinned ppvObj, and riid is read through
            // a pointer to the in argument.
            fixed (void** ppvObjLocal = &ppvObj)
            fixed (Guid* riidLocal = &riid)
            {
                return SHGetImageList(iImageList, riidLocal, ppvObjLocal);
            }
        }
    }
}
