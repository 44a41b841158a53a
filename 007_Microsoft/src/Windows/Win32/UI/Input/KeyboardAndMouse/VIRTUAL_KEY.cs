/*
 * Names common virtual-key codes: the mouse buttons, a few editing and modifier keys and the
 * arrows. Letters and digits have no members here; their codes are the uppercase ASCII values,
 * 'A' (0x41) to 'Z' and '0' (0x30) to '9'.
 */
namespace Windows.Win32.UI.Input.KeyboardAndMouse;

public enum VIRTUAL_KEY : ushort
{
    VK_LBUTTON = 1,
    VK_RBUTTON = 2,
    VK_CANCEL = 3,
    VK_MBUTTON = 4,
    VK_XBUTTON1 = 5,
    VK_XBUTTON2 = 6,
    VK_BACK = 8,
    VK_TAB = 9,
    VK_RETURN = 13,
    VK_SHIFT = 16,
    VK_CONTROL = 17,
    VK_MENU = 18,
    VK_ESCAPE = 27,
    VK_SPACE = 32,
    VK_LEFT = 37,
    VK_UP = 38,
    VK_RIGHT = 39,
    VK_DOWN = 40,
    VK_DELETE = 46,
    VK_LWIN = 91,
    VK_RWIN = 92,
}
