using System;
using Windows.Win32.Foundation;

namespace EvteTo.Elbelix.Client.NativeMethods
{
    /// <summary>
    /// Unpacks and packs the words of window message parameters, as the Win32 macros do.
    /// </summary>
    public static class LPARAMExtensions
    {
        /// <summary>
        /// The low word, unsigned (LOWORD).
        /// </summary>
        public static int LoWord(this LPARAM lParam) => (ushort)((long)lParam.Value & 0xFFFF);

        /// <summary>
        /// The high word, unsigned (HIWORD).
        /// </summary>
        public static int HiWord(this LPARAM lParam) => (ushort)(((long)lParam.Value >> 16) & 0xFFFF);

        /// <summary>
        /// The signed x coordinate in the low word (GET_X_LPARAM), negative left of the primary monitor.
        /// </summary>
        public static int X(this LPARAM lParam) => (short)lParam.LoWord();

        /// <summary>
        /// The signed y coordinate in the high word (GET_Y_LPARAM).
        /// </summary>
        public static int Y(this LPARAM lParam) => (short)lParam.HiWord();

        public static WPARAM WPARAM(this IntPtr value) => new WPARAM((nuint)(nint)value);

        public static LPARAM LPARAM(this IntPtr value) => new LPARAM(value);

        /// <summary>
        /// x in the low word and y in the high word (MAKELPARAM).
        /// </summary>
        public static LPARAM LPARAM(this POINT point) => new LPARAM((nint)(((point.y & 0xFFFF) << 16) | (point.x & 0xFFFF)));
    }

    public static class RECTExtensions
    {
        public static int Width(this RECT rect) => rect.right - rect.left;

        public static int Height(this RECT rect) => rect.bottom - rect.top;
    }
}
