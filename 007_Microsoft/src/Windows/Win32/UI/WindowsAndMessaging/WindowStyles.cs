using System;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Bit flags combined with OR, read and written through GWL_STYLE. WS_OVERLAPPEDWINDOW is a
/// composite (WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX |
/// WS_MAXIMIZEBOX) and WS_CAPTION covers two bits (WS_BORDER | WS_DLGFRAME), so clearing either
/// removes more than one bit. WS_POPUP is the top bit, so it does not fit a constant int cast.
/// </summary>
[Flags]
public enum WINDOW_STYLE : uint
{
    WS_POPUP = 2147483648u,
    WS_CHILDWINDOW = 1073741824u,
    WS_VISIBLE = 268435456u,
    WS_CAPTION = 12582912u,
    WS_SYSMENU = 524288u,
    WS_THICKFRAME = 262144u,
    WS_MINIMIZEBOX = 131072u,
    WS_MAXIMIZEBOX = 65536u,
    WS_OVERLAPPEDWINDOW = 13565952u,
}

/// <summary>
/// Bit flags combined with OR, read and written through GWL_EXSTYLE.
/// </summary>
[Flags]
public enum WINDOW_EX_STYLE : uint
{
    WS_EX_TOOLWINDOW = 128u,
}
