/*
 * Extension helpers that reach the Win32 window behind a WPF Window through the generated PInvoke
 * bindings, to read or change its style bits, z-order, activation, position, size and bounds.
 * Nearly every helper gets its handle from Handle, which yields IntPtr.Zero when the window is
 * null, the lookup throws, or no native window exists yet. Some helpers return early on a zero
 * handle, and others pass it straight to the Win32 call. Positions and sizes passed to
 * SetWindowPos are device pixels, not WPF logical units. IsDisposed reads a non-public Window
 * property through reflection, and SafeSetVisibility uses it to skip windows already torn down.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dwm;
using Windows.Win32.UI.WindowsAndMessaging;
using EvteTo.Elbelix.Client.Extensions;
using Media = System.Windows.Media;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public static class WindowExtensions
{
    /// <summary>
    /// Before the window's native source exists, WindowInteropHelper reports a zero handle, so
    /// callers must treat zero as "no window yet".
    /// </summary>
    public static IntPtr Handle(this Window @this)
    {
        if (@this is not null)
        {
            try
            {
                return new WindowInteropHelper(@this).Handle;
            }
            catch
            { }
        }
        return IntPtr.Zero;
    }
    public static HWND HWND(this Window @this)
        => (HWND)Handle(@this);

    /// <summary>
    /// Unlike Handle, this creates the native window if it does not exist yet.
    /// </summary>
    public static IntPtr EnsureHandle(this Window @this)
        => new WindowInteropHelper(@this).EnsureHandle();

    /// <summary>
    /// The zero check comes first, so the OS is asked only about a real handle, and the result is
    /// true only while the OS still knows it.
    /// </summary>
    public static bool IsWindow(this Window @this)
    {
        var hWnd = Handle(@this);
        return hWnd != IntPtr.Zero && PInvoke.IsWindow((HWND)hWnd);
    }

    public static Window GetWindow(this Media.Visual visual)
        => Window.GetWindow(visual);

    public static WINDOW_STYLE GetStyle(this Window @this)
    {
        var hWnd = HWND(@this);
        if (hWnd != IntPtr.Zero)
        {
            return (WINDOW_STYLE)PInvoke.GetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_STYLE);
        }
        // A zero result reads as "no style bits set" and cannot be told apart from a real empty
        // style.
        return (WINDOW_STYLE)0;
    }

    public static WINDOW_EX_STYLE GetExStyle(this Window @this)
    {
        var hWnd = HWND(@this);
        if (hWnd != IntPtr.Zero)
        {
            return (WINDOW_EX_STYLE)PInvoke.GetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);
        }
        return (WINDOW_EX_STYLE)0;
    }

    /// <summary>
    /// The whole style word is replaced, so to flip one bit read GetStyle, adjust it, then write it
    /// back.
    /// </summary>
    public static void SetStyle(this Window @this, WINDOW_STYLE style)
    {
        var hWnd = HWND(@this);
        if (hWnd != IntPtr.Zero)
        {
            PInvoke.SetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_STYLE, (int)style);
        }
    }

    public static bool PostMessage(this Window @this, uint msg, WPARAM wParam, LPARAM lParam)
        => PInvoke.PostMessage(HWND(@this), msg, wParam, lParam);

    public static void RestoreWindow(this Window @this)
        => PInvoke.ShowWindow((HWND)Handle(@this), SHOW_WINDOW_CMD.SW_RESTORE);

    /// <summary>
    /// The window is placed after the given window, or at the top when none is given; NOMOVE and
    /// NOSIZE keep its bounds, and it is activated only when activated is true.
    /// </summary>
    public static void SetTopWindow(this Window @this, Window? window = null, bool activated = false)
        => PInvoke.SetWindowPos((HWND)Handle(@this), window is not null ? HWND(window) : PInvoke.HWND_TOP, default, default, default, default, SET_WINDOW_POS_FLAGS.SWP_NOMOVE | SET_WINDOW_POS_FLAGS.SWP_NOSIZE | (activated ? 0 : SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE));

    /// <summary>
    /// Read-modify-write of the WS_SYSMENU bit only, so every other style bit stays as it was.
    /// </summary>
    public static void SetSystemMenu(this Window @this, bool enabled = true)
    {
        var hWnd = (HWND)Handle(@this);
        var wl = PInvoke.GetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_STYLE);
        if (enabled)
        {
            wl |= (int)WINDOW_STYLE.WS_SYSMENU;
        }
        else
        {
            wl &= ~(int)WINDOW_STYLE.WS_SYSMENU;
        }
        PInvoke.SetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_STYLE, wl);
    }

    /// <summary>
    /// Same read-modify-write pattern as SetSystemMenu, applied to the tool-window bit of the
    /// extended style.
    /// </summary>
    public static void SetToolWindow(this Window @this, bool isToolWindow = true)
    {
        const int WS_EX_TOOLWINDOW = 0x00000080;

        var hWnd = (HWND)Handle(@this);
        var exStyle = PInvoke.GetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);

        if (isToolWindow)
        {
            exStyle |= WS_EX_TOOLWINDOW;
        }
        else
        {
            exStyle &= ~WS_EX_TOOLWINDOW;
        }
        PInvoke.SetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE, exStyle);
    }

    /// <summary>
    /// The child bit is cleared and the popup bit set; WS_CAPTION is only ever added, so passing
    /// false leaves an existing caption in place.
    /// </summary>
    public static void SetPopupWindow(this Window @this, bool withCaption)
    {
        var hWnd = (HWND)Handle(@this);
        if (hWnd == IntPtr.Zero)
        {
            return;
        }
        var style = (WINDOW_STYLE)PInvoke.GetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_STYLE);
        style &= ~WINDOW_STYLE.WS_CHILDWINDOW;
        style |= WINDOW_STYLE.WS_POPUP;
        if (withCaption)
        {
            style |= WINDOW_STYLE.WS_CAPTION;
        }
        PInvoke.SetWindowLong(hWnd, WINDOW_LONG_PTR_INDEX.GWL_STYLE, (int)style);
    }

    public static void SwitchToWindow(this Window @this)
        => PInvoke.SwitchToThisWindow((HWND)Handle(@this), false);

    public static void SetActive(this Window @this)
    {
        var hWnd = Handle(@this);

        if (hWnd != IntPtr.Zero)
        {
            PInvoke.SetActiveWindow((HWND)hWnd);
        }
    }

    /// <summary>
    /// SetForegroundWindow is called while the window's thread shares input state with the thread
    /// that owns the current foreground window, so the switch can take effect across threads.
    /// </summary>
    public static unsafe void SetForeground(this Window @this)
    {
        var hWnd = (HWND)Handle(@this);
        var foregroundThreadId = PInvoke.GetWindowThreadProcessId(PInvoke.GetForegroundWindow(), null);
        var windowThreadId = PInvoke.GetWindowThreadProcessId(hWnd, null);

        if (foregroundThreadId != windowThreadId)
        {
            // Attach before SetForegroundWindow, then unattach
            PInvoke.AttachThreadInput(foregroundThreadId, windowThreadId, true);
            PInvoke.SetForegroundWindow(hWnd);
            PInvoke.AttachThreadInput(foregroundThreadId, windowThreadId, false);
        }
        else
        {
            PInvoke.SetForegroundWindow(hWnd);
        }
    }

    public static Rect GetWindowRect(this Window @this)
    {
        RECT lpRect = default;
        // RECT edges become origin and size, for example left 100 and right 500 give width 400; a
        // failed call gives Rect.Empty.
        return PInvoke.GetWindowRect((HWND)Handle(@this), ref lpRect) ? new Rect(lpRect.left, lpRect.top, lpRect.right - lpRect.left, lpRect.bottom - lpRect.top) : Rect.Empty;
    }

    /// <summary>
    /// Uses the full bounds of the nearest monitor (rcMonitor), not its work area.
    /// </summary>
    public static Rect GetMonitorRect(this Window @this) => MonitorUtils.MonitorInfoFromWindow(@this.HWND(), MonitorUtils.DefaultTo.Nearest).rcMonitor.ToRect();

    public static void Center(this Window @this, Rect rect)
    {
        if (@this is null || !@this.IsWindow())
        {
            return;
        }

        var windowRect = @this.GetWindowRect();

        // Need to adjust for DPI when the window is staying on the same monitor
        var dpiWindow = DpiAwareness.GetMonitorDpiFromPoint(windowRect.TopLeft, MonitorUtils.DefaultTo.Nearest);
        var dpiMonitor = DpiAwareness.GetMonitorDpiFromPoint(rect.TopLeft, MonitorUtils.DefaultTo.Nearest);
        // The size is scaled by the ratio of the two monitors' DPI scales: an 800-wide window on a
        // 1.0 monitor centred on a 1.5 monitor is treated as 1200 wide.
        var finalPosition = rect.Center(windowRect.Width * dpiMonitor.DpiScaleX / dpiWindow.DpiScaleX, windowRect.Height * dpiMonitor.DpiScaleY / dpiWindow.DpiScaleY);

        if (!rect.Contains(finalPosition.TopLeft))
        {
            // The desired rectangle doesn't fit in the work area, so just put it at the work area's top left
            finalPosition.X = rect.X;
            finalPosition.Y = rect.Y;
        }
        // The move is skipped when the window already sits at the target point.
        if (windowRect.TopLeft != finalPosition.TopLeft)
        {
            @this.MoveTo(finalPosition.TopLeft);
        }
    }

    /// <summary>
    /// Takes the size from ActualWidth and ActualHeight converted to device units, with no monitor
    /// DPI ratio, and always moves the window.
    /// </summary>
    public static void TopCenter(this Window @this, Rect rect)
    {
        var windowSize = @this.LogicalToDeviceUnits(new System.Windows.Size(@this.ActualWidth, @this.ActualHeight));
        var finalPosition = rect.CenterTop(windowSize.Width, windowSize.Height);

        if (!rect.Contains(finalPosition.TopLeft))
        {
            // The desired rectangle doesn't fit in the work area, so just put it at the work area's top left
            finalPosition.X = rect.X;
            finalPosition.Y = rect.Y;
        }
        @this.MoveTo(finalPosition.TopLeft);
    }

    /// <summary>
    /// Only the position changes, because SWP_NOSIZE and SWP_NOZORDER are set; the window is
    /// returned for chaining.
    /// </summary>
    public static Window MoveTo(this Window @this, System.Windows.Point location, bool activated = false)
    {
        // n.b. The interop window rect is in device values, not logical.
        PInvoke.SetWindowPos((HWND)Handle(@this), (HWND)IntPtr.Zero, location.X.ToInt32(), location.Y.ToInt32(), 0, 0, SET_WINDOW_POS_FLAGS.SWP_NOSIZE | SET_WINDOW_POS_FLAGS.SWP_NOZORDER | (activated ? 0 : SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE));
        return @this;
    }

    /// <summary>
    /// The offset is a fraction of the rectangle: offset (0.5, 0.25) on rect (0, 0, 1000, 800)
    /// moves the window to (500, 200).
    /// </summary>
    public static Window MoveTo(this Window @this, Rect rect, System.Windows.Point offset) => @this.MoveTo(new System.Windows.Point(rect.X + rect.Width * offset.X, rect.Y + rect.Height * offset.Y));

    public static Window Resize(this Window @this, System.Windows.Size size, bool activated = false)
    {
        // SWP_FRAMECHANGED makes Windows recompute the non-client frame for the new size.
        PInvoke.SetWindowPos((HWND)Handle(@this), (HWND)IntPtr.Zero, default, default, size.Width.ToInt32(), size.Height.ToInt32(), SET_WINDOW_POS_FLAGS.SWP_NOZORDER | SET_WINDOW_POS_FLAGS.SWP_NOMOVE | (activated ? 0 : SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE) | SET_WINDOW_POS_FLAGS.SWP_FRAMECHANGED);
        return @this;
    }

    public static Window SetWindowPos(this Window @this, System.Windows.Point location, System.Windows.Size size, bool activated = false)
    {
        PInvoke.SetWindowPos((HWND)Handle(@this), (HWND)IntPtr.Zero, location.X.ToInt32(), location.Y.ToInt32(), size.Width.ToInt32(), size.Height.ToInt32(), SET_WINDOW_POS_FLAGS.SWP_NOZORDER | SET_WINDOW_POS_FLAGS.SWP_NOOWNERZORDER | (activated ? 0 : SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE) | SET_WINDOW_POS_FLAGS.SWP_FRAMECHANGED);
        return @this;
    }

    public static unsafe Rect GetExtendedFrameBounds(this Window @this)
    {
        RECT rectElement = default;
        // Uses the DWM extended frame bounds, and falls back to GetWindowRect when
        // DwmGetWindowAttribute returns a non-zero HRESULT.
        return PInvoke.DwmGetWindowAttribute((HWND)Handle(@this), DWMWINDOWATTRIBUTE.DWMWA_EXTENDED_FRAME_BOUNDS, &rectElement, (uint)Marshal.SizeOf(typeof(RECT))) == 0 ? new Rect(rectElement.left, rectElement.top, rectElement.right - rectElement.left, rectElement.bottom - rectElement.top) : @this.GetWindowRect();
    }

    public static void DisableHWAcceleration(this Window @this, bool disable = true)
    {
        var hwnd = Handle(@this);
        if (hwnd != IntPtr.Zero)
        {
            var hwndSource = HwndSource.FromHwnd(hwnd);
            if (hwndSource is not null)
            {
                hwndSource.CompositionTarget.RenderMode = disable ? RenderMode.SoftwareOnly : RenderMode.Default;
            }
        }
        else
        {
            // With no handle yet, the call is repeated from SourceInitialized, once the native
            // window and its HwndSource exist.
            @this.SourceInitialized += (s, e) => @this.DisableHWAcceleration(disable);
        }
    }

    public static unsafe string GetClassName(this HWND hwnd)
    {
        // The class name is read into a fixed 1024-character buffer, and an empty string is
        // returned when GetClassName reports zero characters.
        const int nChars = 1024;
        fixed (char* lpClassName = new char[nChars])
        {
            if (PInvoke.GetClassName(hwnd, (PWSTR)lpClassName, nChars) > 0)
            {
                return ((PWSTR)lpClassName).ToString();
            }
        }
        return "";
    }

    /// <summary>
    /// The property is looked up once per process and stays null if Window has no such non-public
    /// property.
    /// </summary>
    private static PropertyInfo? isDisposedPropertyInfo = typeof(Window).GetProperty("IsDisposed", BindingFlags.NonPublic | BindingFlags.Instance);

    public static bool IsDisposed(this Window window)
    {
        if (window is null)
        {
            return true;
        }

        var isDisposedValue = isDisposedPropertyInfo?.GetValue(window);
        // A null window, a missing property or a null value all count as disposed.
        return isDisposedValue is null || (bool)isDisposedValue;
    }

    public static void SafeSetVisibility(this Window window, Visibility value)
    {
        if (window.IsDisposed())
        {
            return;
        }

        // Any exception thrown by setting Visibility is swallowed, so the caller never sees a
        // failure.
        try
        {
            window.Visibility = value;
        }
        catch (System.Exception)
        {
        }
    }
}
