/*
 * Declares the GDI flag sets passed to Win32 calls: redraw options as single-bit values meant to
 * be ORed, and monitor lookup fallbacks.
 */
using System;

namespace Windows.Win32.Graphics.Gdi;

[Flags]
public enum REDRAW_WINDOW_FLAGS : uint
{
    RDW_INVALIDATE = 1u,
    RDW_INTERNALPAINT = 2u,
    RDW_ERASE = 4u,
    RDW_VALIDATE = 8u,
    RDW_NOINTERNALPAINT = 16u,
    RDW_NOERASE = 32u,
    RDW_NOCHILDREN = 64u,
    RDW_ALLCHILDREN = 128u,
    RDW_UPDATENOW = 256u,
    RDW_ERASENOW = 512u,
    RDW_FRAME = 1024u,
    RDW_NOFRAME = 2048u,
}

/// <summary>
/// These are alternatives rather than bits, so pick exactly one instead of combining them.
/// </summary>
public enum MONITOR_FROM_FLAGS : uint
{
    MONITOR_DEFAULTTONEAREST = 2u,
    MONITOR_DEFAULTTONULL = 0u,
    MONITOR_DEFAULTTOPRIMARY = 1u,
}
