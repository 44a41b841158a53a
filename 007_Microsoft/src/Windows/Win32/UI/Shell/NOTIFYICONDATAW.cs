/*
 * The record Shell_NotifyIcon reads. cbSize must hold its byte size, and uFlags says which of the
 * other fields are valid. The text buffers are fixed inline UTF-16 arrays, so the struct holds no
 * references and its native size (976 bytes on 64-bit, 956 on 32-bit) comes from the default
 * sequential layout.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.UI.Shell;

public unsafe struct NOTIFYICONDATAW
{
    public uint cbSize;

    public HWND hWnd;

    public uint uID;

    public NOTIFY_ICON_DATA_FLAGS uFlags;

    public uint uCallbackMessage;

    public HICON hIcon;

    public fixed char szTip[128];

    public uint dwState;

    public uint dwStateMask;

    public fixed char szInfo[256];

    public _Anonymous_e__Union Anonymous;

    public fixed char szInfoTitle[64];

    public uint dwInfoFlags;

    public Guid guidItem;

    public HICON hBalloonIcon;

    /// <summary>
    /// uTimeout (obsolete since Vista) and uVersion (read by NIM_SETVERSION) share one slot.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        public uint uTimeout;

        [FieldOffset(0)]
        public uint uVersion;
    }
}
