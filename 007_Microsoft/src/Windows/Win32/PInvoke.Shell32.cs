using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    /// <summary>
    /// The returned array and its strings are one LocalAlloc block, freed with a single LocalFree;
    /// null on failure.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shell32", EntryPoint = "CommandLineToArgvW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern PWSTR* CommandLineToArgv(char* lpCmdLine, int* pNumArgs);

    /// <summary>
    /// With nIconIndex -1 and both arrays null it returns the icon count; otherwise the number of
    /// icons extracted. The caller frees every icon returned with DestroyIcon.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shell32", EntryPoint = "ExtractIconExW", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern uint ExtractIconEx(char* lpszFile, int nIconIndex, [Optional] HICON* phiconLarge, [Optional] HICON* phiconSmall, uint nIcons);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shell32", ExactSpelling = true)]
    public static extern nuint SHAppBarMessage(uint dwMessage, APPBARDATA* pData);

    /// <summary>
    /// With SHGFI_SYSICONINDEX the result is the system image list and psfi->iIcon the index of the
    /// path's icon in it; zero on failure.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shell32", EntryPoint = "SHGetFileInfoW", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern nuint SHGetFileInfo(char* pszPath, Storage.FileSystem.FILE_FLAGS_AND_ATTRIBUTES dwFileAttributes, [Optional] SHFILEINFOW* psfi, uint cbFileInfo, SHGFI_FLAGS uFlags);

    /// <summary>
    /// iImageList is one of the SHIL_* sizes (SHIL_JUMBO = 4 is 256x256); riid is usually that of
    /// IImageList. The caller releases the returned interface.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shell32", ExactSpelling = true)]
    public static extern HRESULT SHGetImageList(int iImageList, Guid* riid, void** ppvObj);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Shell32", EntryPoint = "Shell_NotifyIconW", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern BOOL Shell_NotifyIcon(NOTIFY_ICON_MESSAGE dwMessage, NOTIFYICONDATAW* lpData);

    public static PWSTR* CommandLineToArgv(string lpCmdLine, out int pNumArgs)
    {
        fixed (int* pNumArgsLocal = &pNumArgs)
        fixed (char* lpCmdLineLocal = lpCmdLine)
        {
            return CommandLineToArgv(lpCmdLineLocal, pNumArgsLocal);
        }
    }

    /// <summary>
    /// Extracts at most one large and one small icon: nIcons above 1 would write past the single
    /// handle each wrapper receives, so it is clamped to 1. An icon that was not extracted comes
    /// back as an invalid (zero) handle.
    /// </summary>
    public static uint ExtractIconEx(string lpszFile, int nIconIndex, out DestroyIconSafeHandle phiconLarge, out DestroyIconSafeHandle phiconSmall, uint nIcons)
    {
        HICON phiconLargeLocal = default;
        HICON phiconSmallLocal = default;
        uint result;
        fixed (char* lpszFileLocal = lpszFile)
        {
            result = ExtractIconEx(lpszFileLocal, nIconIndex, &phiconLargeLocal, &phiconSmallLocal, Math.Min(nIcons, 1u));
        }

        phiconLarge = new DestroyIconSafeHandle(phiconLargeLocal, ownsHandle: true);
        phiconSmall = new DestroyIconSafeHandle(phiconSmallLocal, ownsHandle: true);
        return result;
    }

    public static nuint SHAppBarMessage(uint dwMessage, ref APPBARDATA pData)
    {
        fixed (APPBARDATA* pDataLocal = &pData)
        {
            return SHAppBarMessage(dwMessage, pDataLocal);
        }
    }

    public static nuint SHGetFileInfo(string pszPath, Storage.FileSystem.FILE_FLAGS_AND_ATTRIBUTES dwFileAttributes, ref SHFILEINFOW psfi, uint cbFileInfo, SHGFI_FLAGS uFlags)
    {
        fixed (SHFILEINFOW* psfiLocal = &psfi)
        fixed (char* pszPathLocal = pszPath)
        {
            return SHGetFileInfo(pszPathLocal, dwFileAttributes, psfiLocal, cbFileInfo, uFlags);
        }
    }

    public static HRESULT SHGetImageList(int iImageList, in Guid riid, out void* ppvObj)
    {
        fixed (void** ppvObjLocal = &ppvObj)
        fixed (Guid* riidLocal = &riid)
        {
            return SHGetImageList(iImageList, riidLocal, ppvObjLocal);
        }
    }

    public static BOOL Shell_NotifyIcon(NOTIFY_ICON_MESSAGE dwMessage, in NOTIFYICONDATAW lpData)
    {
        fixed (NOTIFYICONDATAW* lpDataLocal = &lpData)
        {
            return Shell_NotifyIcon(dwMessage, lpDataLocal);
        }
    }
}
