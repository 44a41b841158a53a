/*
 * Describes synthetic input events in native layout. Each INPUT carries a type tag and a union of
 * mouse, keyboard or hardware data. Flag enums qualify each kind, and hotkey modifiers are defined
 * alongside.
 */
using System;
using System.Runtime.InteropServices;

namespace Windows.Win32.UI.Input.KeyboardAndMouse;

public struct INPUT
{
    /// <summary>
    /// Must match the member written: INPUT_MOUSE with mi, INPUT_KEYBOARD with ki, INPUT_HARDWARE
    /// with hi.
    /// </summary>
    public INPUT_TYPE type;

    public _Anonymous_e__Union Anonymous;

    /// <summary>
    /// All three members start at offset zero, so the union takes the largest member's size and
    /// writing one overwrites the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        public MOUSEINPUT mi;

        [FieldOffset(0)]
        public KEYBDINPUT ki;

        [FieldOffset(0)]
        public HARDWAREINPUT hi;
    }
}

public struct KEYBDINPUT
{
    public VIRTUAL_KEY wVk;

    public ushort wScan;

    public KEYBD_EVENT_FLAGS dwFlags;

    public uint time;

    public nuint dwExtraInfo;
}

public struct MOUSEINPUT
{
    public int dx;

    public int dy;

    public uint mouseData;

    public MOUSE_EVENT_FLAGS dwFlags;

    public uint time;

    public nuint dwExtraInfo;
}

public struct HARDWAREINPUT
{
    public uint uMsg;

    public ushort wParamL;

    public ushort wParamH;
}

[Flags]
public enum KEYBD_EVENT_FLAGS : uint
{
    KEYEVENTF_EXTENDEDKEY = 1u,
    KEYEVENTF_KEYUP = 2u,
    KEYEVENTF_SCANCODE = 8u,
    /// <summary>
    /// With this flag, wScan carries a character instead of wVk naming a key.
    /// </summary>
    KEYEVENTF_UNICODE = 4u,
}

[Flags]
public enum MOUSE_EVENT_FLAGS : uint
{
    /// <summary>
    /// Without this bit, dx and dy are relative moves; with it they are normalized absolute
    /// coordinates.
    /// </summary>
    MOUSEEVENTF_ABSOLUTE = 32768u,
    MOUSEEVENTF_LEFTDOWN = 2u,
    MOUSEEVENTF_LEFTUP = 4u,
    MOUSEEVENTF_MIDDLEDOWN = 32u,
    MOUSEEVENTF_MIDDLEUP = 64u,
    MOUSEEVENTF_MOVE = 1u,
    MOUSEEVENTF_RIGHTDOWN = 8u,
    MOUSEEVENTF_RIGHTUP = 16u,
    MOUSEEVENTF_WHEEL = 2048u,
    MOUSEEVENTF_XDOWN = 128u,
    MOUSEEVENTF_XUP = 256u,
    MOUSEEVENTF_HWHEEL = 4096u,
    MOUSEEVENTF_MOVE_NOCOALESCE = 8192u,
    MOUSEEVENTF_VIRTUALDESK = 16384u,
}

public enum INPUT_TYPE : uint
{
    INPUT_MOUSE = 0u,
    INPUT_KEYBOARD = 1u,
    INPUT_HARDWARE = 2u,
}

[Flags]
public enum HOT_KEY_MODIFIERS : uint
{
    MOD_ALT = 1u,
    MOD_CONTROL = 2u,
    MOD_NOREPEAT = 16384u,
    MOD_SHIFT = 4u,
    MOD_WIN = 8u,
}
