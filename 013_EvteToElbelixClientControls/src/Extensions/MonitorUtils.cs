/*
 * Wraps Win32 monitor queries. It reads MONITORINFO for a window or a point, and treats a rect as
 * snapped when it fills the work area's full height from its top. It also converts points between
 * monitor and work-area coordinates by the offset of the work area's top-left corner from the
 * monitor's.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;

using EvteTo.Elbelix.Client.NativeMethods;

using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public static class MonitorUtils
{
    // If the window does not intersect a display monitor, varies on the DefaultTo value specified.
    public enum DefaultTo : uint
    {
        Null = 0x00000000,    // MONITOR_DEFAULTTONULL
        Primary = 0x00000001,    // MONITOR_DEFAULTTOPRIMARY
        Nearest = 0x00000002     // MONITOR_DEFAULTTONEAREST
    };

    public static MONITORINFO MonitorInfoFromWindow(this HWND hWnd, DefaultTo defaultTo = DefaultTo.Nearest)
    {
        // The plain cast is valid because DefaultTo's values equal the Win32 flag values.
        HMONITOR monitor = PInvoke.MonitorFromWindow(hWnd, (Windows.Win32.Graphics.Gdi.MONITOR_FROM_FLAGS)defaultTo);

        return GetMonitorInfo(monitor);
    }

    public static MONITORINFO? MonitorInfoFromPoint(this System.Windows.Point point, DefaultTo defaultTo = DefaultTo.Nearest)
    {

        // Coordinates are truncated to int, so a point at 10.7 is looked up at 10.
        HMONITOR monitor = PInvoke.MonitorFromPoint(new POINT { x = (int)point.X, y = (int)point.Y }, (Windows.Win32.Graphics.Gdi.MONITOR_FROM_FLAGS)defaultTo);

        return GetMonitorInfo(monitor);
    }

    public static MONITORINFO GetMonitorInfo(HMONITOR monitor)
    {
        // cbSize must be set before the call, because Win32 reads it to learn the size of the
        // structure passed in.
        var monitorInfo = new MONITORINFO()
        {
            cbSize = (uint)Marshal.SizeOf(typeof(MONITORINFO))
        };
        PInvoke.GetMonitorInfo(monitor, ref monitorInfo);

        return monitorInfo;
    }

    public static bool IsAeroSnappedToMonitor(this Rect rect, HWND hWnd)
    {
        // We need to compare to the work area rather than the monitor area, otherwise
        // maximized windows will never be detected as being snapped since the window will
        // go under the task bar.
        var info = MonitorInfoFromWindow(hWnd, DefaultTo.Nearest);
        // For example, a work area with top 0 and height 1040 matches a rect at Top 0 with Height
        // 1040; the comparison is exact, so fractional sizes do not match.
        if (info.rcWork.Height() == rect.Height && info.rcWork.top == rect.Top)
        {
            return true;
        }

        return false;
    }

    private static void GetWorkAreaOffset(this System.Windows.Point point, out double deltaX, out double deltaY)
    {
        deltaX = 0;
        deltaY = 0;

        var monitorInfo = MonitorInfoFromPoint(point, DefaultTo.Null);
        if (monitorInfo.HasValue)
        {
            var info = monitorInfo.Value;
            // With a 48-pixel taskbar on the left, rcWork.left is 48 and rcMonitor.left is 0, so
            // deltaX is 48.
            deltaX = info.rcWork.left - info.rcMonitor.left;
            deltaY = info.rcWork.top - info.rcMonitor.top;
        }
    }

    public static System.Windows.Point ToWorkArea(this System.Windows.Point point)
    {
        GetWorkAreaOffset(point, out var deltaX, out var deltaY);
        // With that offset, the point (100, 50) becomes (52, 50); ToScreenArea turns it back into
        // (100, 50).
        return new System.Windows.Point(point.X - deltaX, point.Y - deltaY);
    }

    public static System.Windows.Point ToScreenArea(this System.Windows.Point point)
    {
        GetWorkAreaOffset(point, out var deltaX, out var deltaY);
        return new System.Windows.Point(point.X + deltaX, point.Y + deltaY);
    }
}
