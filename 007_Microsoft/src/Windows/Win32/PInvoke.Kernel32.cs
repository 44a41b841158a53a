using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Windows.Win32.Foundation;
using Windows.Win32.System.Console;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    /// <summary>
    /// Pass uint.MaxValue (ATTACH_PARENT_PROCESS, -1) to attach to the parent's console.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL AttachConsole(uint dwProcessId);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL FreeConsole();

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true)]
    public static extern HWND GetConsoleWindow();

    /// <summary>
    /// Returns the pseudo-handle -1, which stands for the current process and needs no closing.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true)]
    public static extern HANDLE GetCurrentProcess();

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true)]
    public static extern uint GetCurrentThreadId();

    /// <summary>
    /// Zero means the process has no such handle; INVALID_HANDLE_VALUE (-1) means the call failed.
    /// The handle is shared and must not be closed.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
    public static extern HANDLE GetStdHandle(STD_HANDLE nStdHandle);

    /// <summary>
    /// Returns zero on success and the handle itself on failure.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
    public static extern IntPtr LocalFree(IntPtr hMem);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Kernel32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL SetStdHandle(STD_HANDLE nStdHandle, HANDLE hHandle);

    /// <summary>
    /// The wrapper does not own the pseudo-handle, so disposing it closes nothing.
    /// </summary>
    public static SafeFileHandle GetCurrentProcess_SafeHandle()
    {
        return new SafeFileHandle((IntPtr)GetCurrentProcess(), ownsHandle: false);
    }
}
