/*
 * Declares Kernel32 imports for console attachment, standard handles, the computer name, local
 * memory and WOW64 file-system redirection, each loaded from System32. The overloads that take
 * ref, out or SafeHandle parameters pin the argument or hold a reference on it, then forward to
 * the raw pointer or HANDLE form.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true)]
        public static extern bool AttachConsole(uint dwProcessId);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true)]
        public static extern bool FreeConsole();

        /// <summary>
        /// Binds to the wide-character export. SetLastError lets the caller read the failure code
        /// through Marshal.GetLastWin32Error, and nSize carries the buffer size in characters in
        /// and the written length out.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", EntryPoint = "GetComputerNameExW", ExactSpelling = true, SetLastError = true)]
        public static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, PWSTR lpBuffer, uint* nSize);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true)]
        public static extern HWND GetConsoleWindow();

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
        public static extern BOOL CloseHandle(HANDLE hObject);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true)]
        public static extern HANDLE GetStdHandle(STD_HANDLE_TYPE nStdHandle);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true)]
        public static extern bool SetStdHandle(STD_HANDLE_TYPE nStdHandle, HANDLE hHandle);

        /// <summary>
        /// The value written to OldValue must be handed back to Wow64RevertWow64FsRedirection on
        /// the same thread, so the two calls work as a pair.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(void** OldValue);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(void* OlValue);

        public static bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, PWSTR lpBuffer, ref uint nSize)
        {
            // Pinning nSize lets native code read the size passed in and write the new one
            // straight back into the caller's variable.
            fixed (uint* nSizeLocal = &nSize)
            {
                return GetComputerNameEx(NameType, lpBuffer, nSizeLocal);
            }
        }

        public static SafeFileHandle GetStdHandle_SafeHandle(STD_HANDLE_TYPE nStdHandle)
        {
            // Because ownsHandle is false, disposing this SafeFileHandle leaves the process's
            // standard handle open.
            return new SafeFileHandle((IntPtr)GetStdHandle(nStdHandle), false);
        }

        public static bool SetStdHandle(STD_HANDLE_TYPE nStdHandle, SafeHandle hHandle)
        {
            bool hHandleAddRef = false;
            try
            {
                HANDLE hHandleLocal;
                if (hHandle != null)
                {
                    // The added reference keeps the handle open for the duration of the call, and
                    // finally releases it only if it was taken. A null SafeHandle is sent as a
                    // zero HANDLE.
                    hHandle.DangerousAddRef(ref hHandleAddRef);
                    hHandleLocal = (HANDLE)hHandle.DangerousGetHandle();
                }
                else
                {
                    hHandleLocal = default(HANDLE);
                }
                return SetStdHandle(nStdHandle, hHandleLocal);
            }
            finally
            {
                if (hHandleAddRef)
                {
                    hHandle.DangerousRelease();
                }
            }
        }

        public static bool Wow64DisableWow64FsRedirection(out void* OldValue)
        {
            // Pinning the out parameter lets native code write the saved redirection value
            // directly into it.
            fixed (void** OldValueLocal = &OldValue)
            {
                return Wow64DisableWow64FsRedirection(OldValueLocal);
            }
        }
    }
}
