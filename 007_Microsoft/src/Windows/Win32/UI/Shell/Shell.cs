/*
 * Declares tray icon commands and field flags, the app bar data block, and file info request
 * flags. SHGFI mixes high bits selecting what to fetch with low bits modifying icon retrieval.
 */
using System;
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.Shell;

public enum NOTIFY_ICON_MESSAGE : uint
{
    NIM_ADD = 0u,
    NIM_MODIFY = 1u,
    NIM_DELETE = 2u,
    NIM_SETFOCUS = 3u,
    NIM_SETVERSION = 4u,
}

[Flags]
public enum NOTIFY_ICON_DATA_FLAGS : uint
{
    NIF_MESSAGE = 1u,
    NIF_ICON = 2u,
    NIF_TIP = 4u,
    NIF_STATE = 8u,
    NIF_INFO = 16u,
    NIF_GUID = 32u,
    NIF_REALTIME = 64u,
    NIF_SHOWTIP = 128u,
}

public struct APPBARDATA
{
    /// <summary>
    /// Must hold the structure size before a call, or the call can reject the data.
    /// </summary>
    public uint cbSize;

    public HWND hWnd;

    public uint uCallbackMessage;

    public uint uEdge;

    public RECT rc;

    public LPARAM lParam;
}

[Flags]
public enum SHGFI_FLAGS
{
    SHGFI_ICON = 256,
    SHGFI_DISPLAYNAME = 512,
    SHGFI_TYPENAME = 1024,
    SHGFI_ATTRIBUTES = 2048,
    SHGFI_ICONLOCATION = 4096,
    SHGFI_EXETYPE = 8192,
    SHGFI_SYSICONINDEX = 16384,
    SHGFI_LINKOVERLAY = 32768,
    SHGFI_SELECTED = 65536,
    SHGFI_ATTR_SPECIFIED = 131072,
    /// <summary>
    /// LARGEICON is zero, so it is what you get when SMALLICON is absent. A bitwise test cannot
    /// detect it.
    /// </summary>
    SHGFI_LARGEICON = 0,
    SHGFI_SMALLICON = 1,
    SHGFI_OPENICON = 2,
    SHGFI_SHELLICONSIZE = 4,
    SHGFI_PIDL = 8,
    SHGFI_USEFILEATTRIBUTES = 16,
    SHGFI_ADDOVERLAYS = 32,
    SHGFI_OVERLAYINDEX = 64,
}
