/*
 * Holds a pair of integer coordinates, x then y, for native calls.
 */
namespace Windows.Win32.Foundation;

public struct POINT
{
    public int x;
    public int y;
}
