using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// length must hold the structure's byte size before GetWindowPlacement or SetWindowPlacement is
/// called. rcNormalPosition is in workspace coordinates (relative to the monitor's work area)
/// unless the window has WS_EX_TOOLWINDOW, in which case it is in screen coordinates.
/// </summary>
public struct WINDOWPLACEMENT
{
    public uint length;

    /// <summary>
    /// WPF_* bits; kept as uint because no caller names them.
    /// </summary>
    public uint flags;

    public SHOW_WINDOW_CMD showCmd;

    public POINT ptMinPosition;

    public POINT ptMaxPosition;

    public RECT rcNormalPosition;
}

/// <summary>
/// What WM_NCCALCSIZE points lParam at when wParam is TRUE. On input rgrc[0] is the proposed
/// window rectangle; on output it becomes the client rectangle. rgrc[1] and rgrc[2] are the old
/// window and client rectangles, used only for valid-area hints.
/// </summary>
public struct NCCALCSIZE_PARAMS
{
    public __RECT_3 rgrc;

    public unsafe WINDOWPOS* lppos;

    /// <summary>
    /// Three RECTs laid out back to back; the indexer hands out a reference into this storage, so
    /// <c>ref nccsp.rgrc[0]</c> edits the struct in place.
    /// </summary>
    public struct __RECT_3
    {
        public RECT _0, _1, _2;

        public ref RECT this[int index] => ref AsSpan()[index];

        public Span<RECT> AsSpan() => MemoryMarshal.CreateSpan(ref _0, 3);
    }
}

/// <summary>
/// What WM_WINDOWPOSCHANGING and WM_WINDOWPOSCHANGED point lParam at; x, y, cx and cy are in
/// device pixels and are ignored when flags holds SWP_NOMOVE or SWP_NOSIZE.
/// </summary>
public struct WINDOWPOS
{
    public HWND hwnd;

    public HWND hwndInsertAfter;

    public int x;

    public int y;

    public int cx;

    public int cy;

    public SET_WINDOW_POS_FLAGS flags;
}

/// <summary>
/// What WM_STYLECHANGING and WM_STYLECHANGED point lParam at; wParam says whether the regular
/// (GWL_STYLE) or extended (GWL_EXSTYLE) style is changing. Only styleNew may be edited, and only
/// while changing.
/// </summary>
public struct STYLESTRUCT
{
    public uint styleOld;

    public uint styleNew;
}

/// <summary>
/// cbSize must hold the structure's byte size before GetWindowInfo is called; the layout must
/// match the native struct.
/// </summary>
public struct WINDOWINFO
{
    public uint cbSize;

    public RECT rcWindow;

    public RECT rcClient;

    public WINDOW_STYLE dwStyle;

    public WINDOW_EX_STYLE dwExStyle;

    public uint dwWindowStatus;

    public uint cxWindowBorders;

    public uint cyWindowBorders;

    public ushort atomWindowType;

    public ushort wCreatorVersion;
}

/// <summary>
/// Callback for EnumThreadWindows; return true to continue the enumeration, false to stop it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
public delegate BOOL WNDENUMPROC(HWND param0, LPARAM param1);
