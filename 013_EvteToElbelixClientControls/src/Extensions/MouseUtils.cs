/*
 * Reports the mouse buttons currently held down as a bit mask, built by asking GetKeyState about
 * each mouse key. A negative result means the high bit is set, which means the button is down.
 */
using Windows.Win32;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

internal static class MouseUtils
{
    public static uint PressedMouseButtons
    {
        get
        {
            uint btn = 0;
            if (PInvoke.GetKeyState(0x01) < 0)
            {
                btn |= 0x00000001;
            }

            if (PInvoke.GetKeyState(0x02) < 0)
            {
                btn |= 0x00000002;
            }

            // From here on the output bits differ from the key codes: key 0x04 sets 0x10, 0x05
            // sets 0x20 and 0x06 sets 0x40.
            if (PInvoke.GetKeyState(0x04) < 0)
            {
                btn |= 0x00000010;
            }

            if (PInvoke.GetKeyState(0x05) < 0)
            {
                btn |= 0x00000020;
            }

            if (PInvoke.GetKeyState(0x06) < 0)
            {
                btn |= 0x00000040;
            }

            return btn;
        }
    }
}
