/*
 * Holds window navigation commands and menu item flags. Several menu flags share values, such as
 * MF_DELETE and MF_USECHECKBITMAPS at 512, so the receiving call decides their meaning.
 */
using System;

namespace Windows.Win32.UI.WindowsAndMessaging;

public enum GET_WINDOW_CMD : uint
{
    GW_CHILD = 5u,
    GW_ENABLEDPOPUP = 6u,
    GW_HWNDFIRST = 0u,
    GW_HWNDLAST = 1u,
    GW_HWNDNEXT = 2u,
    GW_HWNDPREV = 3u,
    GW_OWNER = 4u,
}

[Flags]
public enum MENU_ITEM_FLAGS : uint
{
    /// <summary>
    /// Zero-valued members add no bits, so HasFlag on any of them is always true.
    /// </summary>
    MF_BYCOMMAND = 0u,
    MF_BYPOSITION = 1024u,
    MF_BITMAP = 4u,
    MF_CHECKED = 8u,
    MF_DISABLED = 2u,
    MF_ENABLED = 0u,
    MF_GRAYED = 1u,
    MF_MENUBARBREAK = 32u,
    MF_MENUBREAK = 64u,
    MF_OWNERDRAW = 256u,
    MF_POPUP = 16u,
    MF_SEPARATOR = 2048u,
    MF_STRING = 0u,
    MF_UNCHECKED = 0u,
    MF_INSERT = 0u,
    MF_CHANGE = 128u,
    MF_APPEND = 256u,
    MF_DELETE = 512u,
    MF_REMOVE = 4096u,
    MF_USECHECKBITMAPS = 512u,
    MF_UNHILITE = 0u,
    MF_HILITE = 128u,
    MF_DEFAULT = 4096u,
    MF_SYSMENU = 8192u,
    MF_HELP = 16384u,
    MF_RIGHTJUSTIFY = 16384u,
    MF_MOUSESELECT = 32768u,
    MF_END = 128u,
}
