/*
 * Holds a monitor's full and work-area rectangles and its flags, prefixed by the record's byte
 * size.
 */
namespace Windows.Win32.Graphics.Gdi;

public struct MONITORINFO
{
    public uint cbSize;
    public Windows.Win32.Foundation.RECT rcMonitor;
    public Windows.Win32.Foundation.RECT rcWork;
    public uint dwFlags;
}
