using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.HiDpi;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

/// <summary>
/// User32 entry points and the message, system-command and pseudo-handle constants that go with
/// them. Externs take raw pointers; the overloads below them take ref/out/nullable arguments and
/// pin them for the call.
/// </summary>
public static unsafe partial class PInvoke
{
    public const uint WM_SETTEXT = 12u;

    public const uint WM_SYSCOMMAND = 274u;

    // WM_SYSCOMMAND command values. The low four bits of wParam are used by the system, so mask
    // wParam with 0xFFF0 before comparing.
    public const uint SC_SIZE = 61440u;

    public const uint SC_MOVE = 61456u;

    public const uint SC_MINIMIZE = 61472u;

    public const uint SC_MAXIMIZE = 61488u;

    public const uint SC_RESTORE = 61728u;

    /// <summary>
    /// Insert-after value for SetWindowPos: the top of the z-order (zero).
    /// </summary>
    public static readonly HWND HWND_TOP = (HWND)new IntPtr(0);

    /// <summary>
    /// Predefined awareness contexts (pseudo-handles -3 and -4).
    /// </summary>
    public static readonly DPI_AWARENESS_CONTEXT DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE = (DPI_AWARENESS_CONTEXT)new IntPtr(-3);

    public static readonly DPI_AWARENESS_CONTEXT DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = (DPI_AWARENESS_CONTEXT)new IntPtr(-4);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL AreDpiAwarenessContextsEqual(DPI_AWARENESS_CONTEXT dpiContextA, DPI_AWARENESS_CONTEXT dpiContextB);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL AttachThreadInput(uint idAttach, uint idAttachTo, BOOL fAttach);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "DefWindowProcW", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern LRESULT DefWindowProc(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL DestroyIcon(HICON hIcon);

    /// <summary>
    /// The delegate is only called during this call, so it needs no rooting beyond it.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL EnumThreadWindows(uint dwThreadId, WNDENUMPROC lpfn, LPARAM lParam);

    /// <summary>
    /// Returns the number of characters copied, without the terminator, or zero on failure.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "GetClassNameW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetClassName(HWND hWnd, PWSTR lpClassName, int nMaxCount);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern HDC GetDC(HWND hWnd);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern HWND GetDesktopWindow();

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern HWND GetFocus();

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern HWND GetForegroundWindow();

    /// <summary>
    /// The high bit (a negative result) means the key is down; the low bit is the toggle state.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern short GetKeyState(int nVirtKey);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "GetMonitorInfoW", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern BOOL GetMonitorInfo(HMONITOR hMonitor, MONITORINFO* lpmi);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern int GetSystemMetrics(SYSTEM_METRICS_INDEX nIndex);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern DPI_AWARENESS_CONTEXT GetThreadDpiAwarenessContext();

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern HWND GetWindow(HWND hWnd, GET_WINDOW_CMD uCmd);

    /// <summary>
    /// The 32-bit form: it is fine for GWL_STYLE and GWL_EXSTYLE, which are 32-bit on every
    /// platform, but not for pointer-sized slots.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "GetWindowLongW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL GetWindowPlacement(HWND hWnd, WINDOWPLACEMENT* lpwndpl);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL GetWindowRect(HWND hWnd, RECT* lpRect);

    /// <summary>
    /// Returns the thread id; the process id is written only when lpdwProcessId is not null.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern uint GetWindowThreadProcessId(HWND hWnd, [Optional] uint* lpdwProcessId);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL IsChild(HWND hWndParent, HWND hWnd);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL IsWindow(HWND hWnd);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL IsZoomed(HWND hWnd);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern HMONITOR MonitorFromPoint(POINT pt, MONITOR_FROM_FLAGS dwFlags);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern HMONITOR MonitorFromWindow(HWND hwnd, MONITOR_FROM_FLAGS dwFlags);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "PostMessageW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern BOOL PostMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL RedrawWindow(HWND hWnd, [Optional] RECT* lprcUpdate, HRGN hrgnUpdate, REDRAW_WINDOW_FLAGS flags);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL RegisterHotKey([Optional] HWND hWnd, int id, HOT_KEY_MODIFIERS fsModifiers, uint vk);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern int ReleaseDC(HWND hWnd, HDC hDC);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL ScreenToClient(HWND hWnd, POINT* lpPoint);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern LRESULT SendMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern HWND SetActiveWindow(HWND hWnd);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL SetForegroundWindow(HWND hWnd);

    /// <summary>
    /// Returns the previous value. Zero is also a valid previous value, so failure is only certain
    /// when GetLastError is nonzero.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", EntryPoint = "SetWindowLongW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int SetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, int dwNewLong);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL SetWindowPlacement(HWND hWnd, WINDOWPLACEMENT* lpwndpl);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL SetWindowPos(HWND hWnd, [Optional] HWND hWndInsertAfter, int X, int Y, int cx, int cy, SET_WINDOW_POS_FLAGS uFlags);

    /// <summary>
    /// Returns whether the window was visible before the call, not whether the call succeeded.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern BOOL ShowWindow(HWND hWnd, SHOW_WINDOW_CMD nCmdShow);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true)]
    public static extern void SwitchToThisWindow(HWND hwnd, BOOL fUnknown);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("User32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL UnregisterHotKey([Optional] HWND hWnd, int id);

    public static BOOL GetMonitorInfo(HMONITOR hMonitor, ref MONITORINFO lpmi)
    {
        fixed (MONITORINFO* lpmiLocal = &lpmi)
        {
            return GetMonitorInfo(hMonitor, lpmiLocal);
        }
    }

    public static BOOL GetWindowPlacement(HWND hWnd, ref WINDOWPLACEMENT lpwndpl)
    {
        fixed (WINDOWPLACEMENT* lpwndplLocal = &lpwndpl)
        {
            return GetWindowPlacement(hWnd, lpwndplLocal);
        }
    }

    public static BOOL GetWindowRect(HWND hWnd, ref RECT lpRect)
    {
        fixed (RECT* lpRectLocal = &lpRect)
        {
            return GetWindowRect(hWnd, lpRectLocal);
        }
    }

    /// <summary>
    /// A null lprcUpdate together with a null hrgnUpdate redraws the whole client area.
    /// </summary>
    public static BOOL RedrawWindow(HWND hWnd, RECT? lprcUpdate, SafeHandle hrgnUpdate, REDRAW_WINDOW_FLAGS flags)
    {
        bool hrgnUpdateAddRef = false;
        try
        {
            HRGN hrgnUpdateLocal;
            if (hrgnUpdate is not null)
            {
                hrgnUpdate.DangerousAddRef(ref hrgnUpdateAddRef);
                hrgnUpdateLocal = (HRGN)hrgnUpdate.DangerousGetHandle();
            }
            else
            {
                hrgnUpdateLocal = default;
            }

            RECT lprcUpdateLocal = lprcUpdate.GetValueOrDefault();
            return RedrawWindow(hWnd, lprcUpdate.HasValue ? &lprcUpdateLocal : null, hrgnUpdateLocal, flags);
        }
        finally
        {
            if (hrgnUpdateAddRef)
            {
                hrgnUpdate.DangerousRelease();
            }
        }
    }

    public static BOOL ScreenToClient(HWND hWnd, ref POINT lpPoint)
    {
        fixed (POINT* lpPointLocal = &lpPoint)
        {
            return ScreenToClient(hWnd, lpPointLocal);
        }
    }

    /// <summary>
    /// Takes ref, not in, to match how callers pass the placement they just read and edited; the
    /// struct is not written to.
    /// </summary>
    public static BOOL SetWindowPlacement(HWND hWnd, ref WINDOWPLACEMENT lpwndpl)
    {
        fixed (WINDOWPLACEMENT* lpwndplLocal = &lpwndpl)
        {
            return SetWindowPlacement(hWnd, lpwndplLocal);
        }
    }
}
