/*
 * Holds a rectangle as four integer edges: left, top, right, bottom.
 */
namespace Windows.Win32.Foundation;

public struct RECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}
