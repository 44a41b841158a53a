/*
 * Wraps Win32 and DWM calls in Window extensions that read the native handle, change style bits,
 * move, resize, centre and raise windows, and query their bounds. Most methods act on the HWND
 * from WindowInteropHelper, so the window's native handle must already exist; Handle returns zero
 * before that, and only EnsureHandle creates it. Positioning goes through SetWindowPos in device
 * pixels and returns the window so calls can chain, and Center and TopCenter build on MoveTo and
 * GetWindowRect.
 */
using Microsoft.Windows.Sdk;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Extensions.MVVM
{
	public static partial class WindowExtensions
	{
		[Flags]
		internal enum DwmWindowAttribute : uint
		{
			DWMWA_NCRENDERING_ENABLED = 1,
			DWMWA_NCRENDERING_POLICY,
			DWMWA_TRANSITIONS_FORCEDISABLED,
			DWMWA_ALLOW_NCPAINT,
			DWMWA_CAPTION_BUTTON_BOUNDS,
			DWMWA_NONCLIENT_RTL_LAYOUT,
			DWMWA_FORCE_ICONIC_REPRESENTATION,
			DWMWA_FLIP3D_POLICY,
			DWMWA_EXTENDED_FRAME_BOUNDS,
			DWMWA_HAS_ICONIC_BITMAP,
			DWMWA_DISALLOW_PEEK,
			DWMWA_EXCLUDED_FROM_PEEK,
			DWMWA_CLOAK,
			DWMWA_CLOAKED,
			DWMWA_FREEZE_REPRESENTATION,
			DWMWA_LAST
		}

		/// <summary>
		/// Zero until the window has been shown or EnsureHandle has run.
		/// </summary>
		public static nint Handle(this Window @this) => new WindowInteropHelper(@this).Handle;

		public static nint EnsureHandle(this Window @this) => new WindowInteropHelper(@this).EnsureHandle();

		public static void RestoreWindow(this Window @this) => PInvoke.ShowWindow((HWND)@this.Handle(), SHOW_WINDOW_CMD.SW_RESTORE);

		/// <summary>
		/// Given a window, this one is placed directly behind it in Z-order, otherwise at the top;
		/// position and size stay, and it is shown but activated only when asked.
		/// </summary>
		public static void SetTopWindow(this Window @this, Window? window = null, bool activated = false)
		{
			PInvoke.SetWindowPos((HWND)@this.Handle(),
				(HWND)(window is not null ? window.Handle() : (nint)Constants.HWND_TOP), 0, 0, 0, 0,
				SetWindowPos_uFlags.SWP_NOMOVE | SetWindowPos_uFlags.SWP_NOSIZE | SetWindowPos_uFlags.SWP_SHOWWINDOW |
				(activated ? 0 : SetWindowPos_uFlags.SWP_NOACTIVATE)
			);
		}

		public static void SetSystemMenu(this Window @this, bool enabled = true)
		{
			var handle = (HWND)@this.Handle();
			// Read-modify-write keeps all other style bits.
			var styles = PInvoke.GetWindowLong(handle, GetWindowLongPtr_nIndex.GWL_STYLE);
			styles = !enabled
				? styles & ~(int)WINDOW_STYLE.WS_SYSMENU
				: styles | (int)WINDOW_STYLE.WS_SYSMENU;

			PInvoke.SetWindowLong(handle, GetWindowLongPtr_nIndex.GWL_STYLE, styles);
		}

		public static void SetToolWindow(this Window @this, bool isToolWindow = true)
		{
			var handle = (HWND)@this.Handle();
			// WS_EX_TOOLWINDOW keeps the window off the taskbar and the Alt+Tab list.
			var styles = PInvoke.GetWindowLong(handle, GetWindowLongPtr_nIndex.GWL_EXSTYLE);
			styles = isToolWindow
				? styles | (int)WINDOW_EX_STYLE.WS_EX_TOOLWINDOW
				: styles & ~(int)WINDOW_EX_STYLE.WS_EX_TOOLWINDOW;

			PInvoke.SetWindowLong(handle, GetWindowLongPtr_nIndex.GWL_EXSTYLE, styles);
		}

		public static void SetPopupWindow(this Window @this, bool withCaption)
		{
			var handle = (HWND)@this.Handle();
			// No handle yet means there is nothing to change.
			if (handle == IntPtr.Zero) { return; }

			var styles = PInvoke.GetWindowLong(handle, GetWindowLongPtr_nIndex.GWL_STYLE);
			styles &= ~(int)WINDOW_STYLE.WS_CHILD;
			// unchecked is needed because WS_POPUP is the sign bit of an int.
			styles |= unchecked((int)WINDOW_STYLE.WS_POPUP);
			if (withCaption)
			{
				styles |= (int)(WINDOW_STYLE.WS_CAPTION | WINDOW_STYLE.WS_SYSMENU);
			}

			PInvoke.SetWindowLong(handle, GetWindowLongPtr_nIndex.GWL_STYLE, styles);
		}

		public static void SwitchToWindow(this Window @this) => PInvoke.SwitchToThisWindow((HWND)@this.Handle(), false);

		public static unsafe void SetForeground(this Window @this)
		{
			var handle = (HWND)@this.Handle();
			var foreWindow = PInvoke.GetForegroundWindow();
			var foreThread = PInvoke.GetWindowThreadProcessId(foreWindow, null);
			var appThread = PInvoke.GetWindowThreadProcessId(handle, null);
			// SetForegroundWindow from another thread is usually refused, so the input queues are
			// attached for the call and detached right after.
			if (foreThread != appThread)
			{
				PInvoke.AttachThreadInput(foreThread, appThread, true);
				PInvoke.SetForegroundWindow(handle);
				PInvoke.AttachThreadInput(foreThread, appThread, false);
			}
			else
			{
				PInvoke.SetForegroundWindow(handle);
			}
		}

		public static int GetMonitorIndex(this Window @this, IMonitorService monitorService) => monitorService.GetMonitorFromWindow(@this.Handle());
		public static IMonitor GetMonitor(this Window @this, IMonitorService monitorService) => monitorService.AtOrPrimary(@this.GetMonitorIndex(monitorService));

		public static Rect GetWindowRect(this Window @this)
		{
			// Edges become a size, e.g. left 100 and right 900 give width 800; a failed call
			// yields Rect.Empty.
			return PInvoke.GetWindowRect((HWND)@this.Handle(), out var rect)
				? new Rect(rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top)
				: Rect.Empty;
		}

		public static void Center(this Window @this, Rect rect)
		{
			if (@this is null || !IsWindow(@this))
			{
				return;
			}

			// moving it to the top left corner works around potential positioning errors at the boundaries
			// such as the window's width or height don't fit in the monitor's rect
			@this.MoveTo(rect.TopLeft);
			// The size is read back from the native window, so it is in device pixels, the unit
			// MoveTo uses.
			var windowRect = @this.GetWindowRect();
			var centerRect = rect.Center(windowRect.Width, windowRect.Height);

			// The expected head or foot corner is not in rect,
			// we set the top left corner to rect's top left corner
			if (!rect.Contains(centerRect.TopLeft))
			{
				centerRect.X = rect.X;
				centerRect.Y = rect.Y;
			}

			@this.MoveTo(centerRect.TopLeft);
		}

		public static void TopCenter(this Window @this, Rect rect)
		{
			// ActualWidth and ActualHeight are logical units, so they pass through DpiHelper to
			// match SetWindowPos's device pixels.
			var size = (Size)DpiHelper.LogicalToDeviceUnits(@this, new Point(@this.ActualWidth, @this.ActualHeight));
			var centerRect = rect.CenterTop(size.Width, size.Height);

			// The expected head or foot corner is not in rect,
			// we set the top left corner to rect's top left corner
			if (!rect.Contains(centerRect.TopLeft))
			{
				centerRect.X = rect.X;
				centerRect.Y = rect.Y;
			}

			@this.MoveTo(centerRect.TopLeft);
		}

		public static void DisableHWAcceleration(this Window window, bool disable = true)
		{
			// Only takes effect once the window has an HwndSource; before that nothing changes.
			if (PresentationSource.FromVisual(window) is HwndSource src)
			{
				if (disable)
				{
					src.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
					window.Closed += (s, e) =>
					{
						DisableHWAcceleration(window, false);
					};
				}
				else
				{
					src.CompositionTarget.RenderMode = RenderMode.Default;
				}
			}
		}

		/// <summary>
		/// offset is a fraction of rect: rect (100, 200, 800, 600) with offset (0.5, 0.5) gives
		/// point (500, 500).
		/// </summary>
		public static Window MoveTo(this Window @this, Rect rect, Point offset) =>
			@this.MoveTo(new Point(rect.X + rect.Width * offset.X, rect.Y + rect.Height * offset.Y));

		public static Window MoveTo(this Window @this, Point location, bool activated = false)
		{
			// SWP_NOSIZE and SWP_NOZORDER make Windows ignore the zero size and the insert-after
			// handle.
			PInvoke.SetWindowPos((HWND)@this.Handle(), (HWND)IntPtr.Zero, location.X.ToInt32(), location.Y.ToInt32(), 0, 0,
				SetWindowPos_uFlags.SWP_NOSIZE | SetWindowPos_uFlags.SWP_NOZORDER |
				(activated ? 0 : SetWindowPos_uFlags.SWP_NOACTIVATE)
			);
			return @this;
		}

		public static Window Resize(this Window @this, Size size, bool activated = false)
		{
			// Casting truncates, so a width of 799.7 becomes 799; SWP_FRAMECHANGED makes Windows
			// recalculate the frame, picking up earlier style changes.
			PInvoke.SetWindowPos((HWND)@this.Handle(), (HWND)IntPtr.Zero, 0, 0, (int)size.Width, (int)size.Height,
				SetWindowPos_uFlags.SWP_NOMOVE | SetWindowPos_uFlags.SWP_NOZORDER | SetWindowPos_uFlags.SWP_FRAMECHANGED |
				(activated ? 0 : SetWindowPos_uFlags.SWP_NOACTIVATE)
			);
			return @this;
		}

		public static Window SetWindowPos(this Window @this, Point location, Size size, bool activated = false)
		{
			// Moves and resizes in one call, avoiding an intermediate position.
			PInvoke.SetWindowPos((HWND)@this.Handle(), (HWND)IntPtr.Zero, location.X.ToInt32(), location.Y.ToInt32(), (int)size.Width, (int)size.Height,
				SetWindowPos_uFlags.SWP_NOZORDER | SetWindowPos_uFlags.SWP_FRAMECHANGED |
				(activated ? 0 : SetWindowPos_uFlags.SWP_NOACTIVATE)
			);
			return @this;
		}

		public static unsafe Rect GetExtendedFrameBounds(this Window @this)
		{
			var rect = new RECT();
			// DWM reports the visible frame without the invisible resize borders GetWindowRect
			// includes; a nonzero HRESULT falls back to GetWindowRect.
			return PInvoke.DwmGetWindowAttribute((HWND)@this.Handle(), (uint)DwmWindowAttribute.DWMWA_EXTENDED_FRAME_BOUNDS, &rect, (uint)Marshal.SizeOf(typeof(RECT))) == 0
				? new Rect(rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top)
				: @this.GetWindowRect();
		}
	}
}
