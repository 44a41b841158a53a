using System;
using System.Diagnostics;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Icon handle; icons the caller created or extracted are freed with DestroyIcon.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HICON : IEquatable<HICON>
{
    public readonly IntPtr Value;
    public HICON(IntPtr value) => Value = value;
    public static HICON Null => default;
    public static implicit operator IntPtr(HICON value) => value.Value;
    public static explicit operator HICON(IntPtr value) => new HICON(value);
    public static bool operator ==(HICON left, HICON right) => left.Value == right.Value;
    public static bool operator !=(HICON left, HICON right) => !(left == right);
    public bool Equals(HICON other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HICON other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Not a flags enum: pass one command. Several names share a value, such as SW_NORMAL and
/// SW_SHOWNORMAL.
/// </summary>
public enum SHOW_WINDOW_CMD : uint
{
    SW_HIDE = 0u,
    SW_SHOWNORMAL = 1u,
    SW_NORMAL = 1u,
    SW_SHOWMINIMIZED = 2u,
    SW_SHOWMAXIMIZED = 3u,
    SW_MAXIMIZE = 3u,
    SW_SHOWNOACTIVATE = 4u,
    SW_SHOW = 5u,
    SW_MINIMIZE = 6u,
    SW_SHOWMINNOACTIVE = 7u,
    SW_SHOWNA = 8u,
    SW_RESTORE = 9u,
    SW_SHOWDEFAULT = 10u,
    SW_FORCEMINIMIZE = 11u,
}

/// <summary>
/// Negative byte offsets into the window's internal data; zero and above index the extra bytes
/// reserved by the window class instead.
/// </summary>
public enum WINDOW_LONG_PTR_INDEX
{
    GWL_EXSTYLE = -20,
    GWL_STYLE = -16,
    GWLP_WNDPROC = -4,
    GWLP_HINSTANCE = -6,
    GWLP_HWNDPARENT = -8,
    GWLP_ID = -12,
    GWLP_USERDATA = -21,
}

/// <summary>
/// Bit flags combined with OR. SWP_FRAMECHANGED and SWP_DRAWFRAME are one bit, as are
/// SWP_NOOWNERZORDER and SWP_NOREPOSITION.
/// </summary>
[Flags]
public enum SET_WINDOW_POS_FLAGS : uint
{
    SWP_NOSIZE = 1u,
    SWP_NOMOVE = 2u,
    SWP_NOZORDER = 4u,
    SWP_NOREDRAW = 8u,
    SWP_NOACTIVATE = 16u,
    SWP_FRAMECHANGED = 32u,
    SWP_DRAWFRAME = 32u,
    SWP_SHOWWINDOW = 64u,
    SWP_HIDEWINDOW = 128u,
    SWP_NOCOPYBITS = 256u,
    SWP_NOOWNERZORDER = 512u,
    SWP_NOREPOSITION = 512u,
    SWP_NOSENDCHANGING = 1024u,
    SWP_DEFERERASE = 8192u,
    SWP_ASYNCWINDOWPOS = 16384u,
}
