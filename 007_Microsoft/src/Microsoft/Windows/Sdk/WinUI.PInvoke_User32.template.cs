/*
 * Declares User32 imports for windows, focus, device contexts, hot keys and messages, each loaded
 * only from System32, with the wide-character entry points named explicitly. GetDC_SafeHandle
 * returns a device context that is freed with ReleaseDC for its window. The GetWindowRect and
 * ReleaseDC overloads either pin an out RECT or hold a reference on a SafeHandle around the raw
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        /// <summary>
        /// Attaches or detaches the input processing of two threads given by id; passing fAttach as
        /// false undoes an earlier attach.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern HDC GetDC(HWND hWnd);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern HWND GetDesktopWindow();

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern HWND GetForegroundWindow();

        /// <summary>
        /// Reads a 32-bit window value. Because SetLastError is set, the caller can tell a real
        /// zero from a failure by checking the last error.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", EntryPoint = "GetWindowLongW", ExactSpelling = true, SetLastError = true)]
        public static extern int GetWindowLong(HWND hWnd, GetWindowLongPtr_nIndex nIndex);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern bool GetWindowRect(HWND hWnd, RECT* lpRect);

        /// <summary>
        /// lpdwProcessId may be null when only the returned thread id is needed; otherwise the
        /// owning process id is written there.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern uint GetWindowThreadProcessId(HWND hWnd, [Optional] uint* lpdwProcessId);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern BOOL DestroyIcon(HICON hIcon);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern bool IsWindow(HWND hWnd);

        /// <summary>
        /// Returns 1 when the device context was released and 0 otherwise; ReleaseDCSafeHandle
        /// treats only 1 as success.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern int ReleaseDC(HWND hWnd, HDC hDC);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern bool RegisterHotKey(HWND hWnd, int id, RegisterHotKey_fsModifiersFlags fsModifiers, uint vk);

        /// <summary>
        /// Binds to the wide-character export; what the LRESULT means depends on the message sent.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", EntryPoint = "SendMessageW", ExactSpelling = true, SetLastError = true)]
        public static extern LRESULT SendMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern HWND SetActiveWindow(HWND hWnd);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern bool SetForegroundWindow(HWND hWnd);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", EntryPoint = "SetWindowLongW", ExactSpelling = true, SetLastError = true)]
        public static extern int SetWindowLong(HWND hWnd, GetWindowLongPtr_nIndex nIndex, int dwNewLong);

        /// <summary>
        /// hWndInsertAfter sets the Z order, and flags in uFlags can tell the call to ignore the
        /// position, the size or the order.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern bool SetWindowPos(
            HWND hWnd,
            HWND hWndInsertAfter,
            int X,
            int Y,
            int cx,
            int cy,
            SetWindowPos_uFlags uFlags);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern bool ShowWindow(HWND hWnd, SHOW_WINDOW_CMD nCmdShow);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true)]
        public static extern void SwitchToThisWindow(HWND hwnd, bool fUnknown);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern bool UnregisterHotKey(HWND hWnd, int id);

        public static DeleteDCSafeHandle GetDC_SafeHandle(HWND hWnd)
        {
            // The concrete type is ReleaseDCSafeHandle, so disposal frees the device context with
            // ReleaseDC for hWnd. If GetDC returns zero, the handle is invalid and nothing is
            // released.
            return new ReleaseDCSafeHandle(hWnd, (IntPtr)GetDC(hWnd));
        }

        /// <summary>
        /// A DC that GetDC gave goes back with ReleaseDC for its window; DeleteDC is for DCs
        /// that were created.
        /// </summary>
        private sealed class ReleaseDCSafeHandle : DeleteDCSafeHandle
        {
            /// <summary>
            /// Kept because ReleaseDC needs the window the device context came from, not just the
            /// context itself.
            /// </summary>
            private readonly HWND hWnd;

            public ReleaseDCSafeHandle(HWND hWnd, IntPtr preexistingHandle) : base(preexistingHandle, true)
            {
                this.hWnd = hWnd;
            }

            protected override bool ReleaseHandle()
            {
                // Any result other than 1 makes ReleaseHandle return false, which the runtime
                // treats as a failed release.
                return ReleaseDC(hWnd, (HDC)handle) == 1;
            }
        }

        public static bool GetWindowRect(HWND hWnd, out RECT lpRect)
        {
            // Pinning the out RECT lets GetWindowRect write the window's screen coordinates
            // straight into the caller's variable.
            fixed (RECT* lpRectLocal = &lpRect)
            {
                return GetWindowRect(hWnd, lpRectLocal);
            }
        }

        public static int ReleaseDC(HWND hWnd, SafeHandle hDC)
        {
            bool hDCAddRef = false;
            try
            {
                HDC hDCLocal;
                if (hDC != null)
                {
                    // This follows the same pattern as GetDeviceCaps: the reference keeps the
                    // device context alive for the call, and finally releases it only if the
                    // reference was taken.
                    hDC.DangerousAddRef(ref hDCAddRef);
                    hDCLocal = (HDC)hDC.DangerousGetHandle();
                }
                else
                {
                    hDCLocal = default(HDC);
                }
                return ReleaseDC(hWnd, hDCLocal);
            }
            finally
            {
                if (hDCAddRef)
                {
                    hDC.DangerousRelease();
                }
            }
        }
    }
}
