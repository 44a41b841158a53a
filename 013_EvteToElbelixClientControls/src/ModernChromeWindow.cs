/*
 * Implements a WPF window whose client area covers the whole frame, by answering Win32 non-client
 * messages through an HwndSource hook attached once the handle exists. WM_NCCALCSIZE trims only
 * the sides and bottom by the resize border. WM_NCHITTEST asks INonClientArea elements first and
 * then checks the top border. WM_STYLECHANGING and UpdateWindowStyle rebuild the style from
 * CanResize, IsFullscreen and title visibility. Entering and leaving fullscreen record and replay
 * windowed bounds through SetWindowPos, whose rectangle WM_WINDOWPOSCHANGING forces onto the
 * system's proposal. WM_SYSCOMMAND and the placement methods keep restore rectangles, and every
 * finished position change puts the owner just below its last owned window.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Controls.Primitives;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.NativeMethods;

using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Rect = System.Windows.Rect;
using WINDOWINFO = Windows.Win32.UI.WindowsAndMessaging.WINDOWINFO;
using Size = System.Windows.Size;

namespace EvteTo.Elbelix.Client.Controls;

public class ModernChromeWindow :
	Window,
	ITitleBarWindow
{
	/// <summary>
	/// Hit-test codes this class returns itself from WM_NCHITTEST; any other code comes from an
	/// INonClientArea element or from default processing.
	/// </summary>
	private const int HTNOWHERE = 0;
	private const int HTCLIENT = 1;
	private const int HTTOP = 12;
	private const int HTTOPLEFT = 13;
	private const int HTTOPRIGHT = 14;

	/// <summary>
	/// Changing the value through the property system runs OnFullscreenChanged, but only the
	/// IsFullscreen CLR setter also calls EnterFullscreen or ExitFullscreen.
	/// </summary>
	public static readonly DependencyProperty IsFullscreenProperty = DependencyProperty.Register(
		nameof(IsFullscreen),
		typeof(bool),
		typeof(ModernChromeWindow),
		new FrameworkPropertyMetadata(false, isFullscreen_PropertyChanged));
	private static void isFullscreen_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		((ModernChromeWindow)d).OnFullscreenChanged(e.NewValue is true);
	}

	/// <summary>
	/// Registered as attached, so the static Get/Set accessors work on any Window, not only this
	/// class.
	/// </summary>
	public static readonly DependencyProperty CanCloseProperty = DependencyProperty.RegisterAttached(
		nameof(CanClose),
		typeof(bool),
		typeof(ModernChromeWindow),
		new FrameworkPropertyMetadata(true));
	public static readonly DependencyProperty CanResizeProperty = DependencyProperty.RegisterAttached(
		nameof(CanResize),
		typeof(bool),
		typeof(ModernChromeWindow),
		new FrameworkPropertyMetadata(true, canResize_PropertyChanged));
	/// <summary>
	/// Passes the raw new value rather than the CanResize getter, so a change made while fullscreen
	/// still reaches CalculateWindowStyle, whose fullscreen branch ignores it.
	/// </summary>
	private static void canResize_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is ModernChromeWindow window)
		{
			window.UpdateWindowStyle(e.NewValue is true, window.IsFullscreen);
		}
	}
	public static readonly DependencyProperty CanMoveProperty = DependencyProperty.RegisterAttached(
		nameof(CanMove),
		typeof(bool),
		typeof(ModernChromeWindow),
		new FrameworkPropertyMetadata(true));

	/// <summary>
	/// Resize border in logical units: 6 on Windows 10 or later, 3 otherwise. It sizes the side and
	/// bottom frame in AdjustClientRect and the top corner zones in WmNcHitTest.
	/// </summary>
	public static readonly Size LogicalResizeBorder;

	/// <summary>
	/// Cached native handle, filled lazily by Handle once WPF has created the window.
	/// </summary>
	private HWND hwnd;
	/// <summary>
	/// Normal-state rectangle in logical units remembered by WmSysCommand. Together with
	/// useLogicalSizeForRestore, WmWindowPosChanging applies it once and then clears it.
	/// </summary>
	private Rect logicalSizeForRestore = Rect.Empty;
	private bool useLogicalSizeForRestore;
	/// <summary>
	/// Re-entrancy flag, so a position change raised while the owner is reordered does not start a
	/// second UpdateZOrder pass.
	/// </summary>
	private bool updatingZOrder;

	static ModernChromeWindow()
	{
		if (Environment.OSVersion.Version >= new Version(10, 0, 0, 0))
		{
			LogicalResizeBorder = new Size(6, 6);
		}
		else
		{
			LogicalResizeBorder = new Size(3, 3);
		}


		// Points the default style lookup at this type, so a theme style keyed by
		// ModernChromeWindow applies.
		DefaultStyleKeyProperty.OverrideMetadata(
			typeof(ModernChromeWindow),
			new FrameworkPropertyMetadata(typeof(ModernChromeWindow)));
	}

	public ModernChromeWindow()
	{
		// Created before the native window exists. Its Handle stays zero until source
		// initialization, which Handle and UpdateWindowStyle rely on.
		WindowHelper = new WindowInteropHelper(this);
		TitleBarButtonTracker = new(this);
	}

	protected WindowInteropHelper WindowHelper { get; }
	protected HWND Handle 
	{
		get 
		{
			// Zero is never cached, so reads made before the window exists try again on later
			// calls.
			if (hwnd == IntPtr.Zero)
			{
				hwnd = (HWND)WindowHelper.Handle;
			}
			return hwnd;
		}
	}

	private TitleBarButtonTracker TitleBarButtonTracker { get; }
	/// <summary>
	/// Rectangle of the SetWindowPos call in progress; while it is set, WmWindowPosChanging
	/// substitutes it for the proposed position.
	/// </summary>
	private Rect? WindowPosInTransaction { get; set; }

	/// <summary>
	/// Window state captured on entering fullscreen; ExitFullscreen maximizes again only when this
	/// is Maximized.
	/// </summary>
	public WindowState WindowedState { get; set; }
	/// <summary>
	/// Empty means nothing is saved. OnFullscreenChanged fills it from GetWindowPlacement only when
	/// empty, and ExitFullscreen clears it after restoring, so each entry records fresh bounds.
	/// </summary>
	public Rect WindowedBounds { get; set; } = Rect.Empty;
	/// <summary>
	/// A non-empty value set before entering fullscreen is used instead of the monitor rectangle;
	/// ExitFullscreen always resets it to empty.
	/// </summary>
	public Rect FullscreenBounds { get; set; } = Rect.Empty;

	public bool IsFullscreen
	{
		get => GetIsFullscreen(this);
		set
		{
			// Setting the dependency property first runs OnFullscreenChanged, so the windowed
			// state and bounds are recorded before EnterFullscreen moves the window.
			SetIsFullscreen(this, value);
			if (IsFullscreen)
			{
				EnterFullscreen();
			}
			else
			{
				ExitFullscreen();
			}
		}
	}

	public static bool GetIsFullscreen(Window window) => (bool)window.GetValue(IsFullscreenProperty);
	public static void SetIsFullscreen(Window window, bool value)
	{
		// Title visibility is switched before the value, so the style recalculation triggered by
		// the change already sees the new title state. On exit this keeps WS_CAPTION in the
		// windowed style.
		TitleBar.SetIsTitleVisible(window, !value);
		window.SetValue(IsFullscreenProperty, value);
	}

	protected virtual void OnFullscreenChanged(bool isFullscreen)
	{
		if (isFullscreen)
		{
			// A minimized window is restored first, so WindowedState records Normal or Maximized,
			// never Minimized.
			if (WindowState == WindowState.Minimized)
			{
				this.RestoreWindow();
			}

			WindowedState = WindowState;
			if (WindowedBounds == Rect.Empty)
			{
				WindowedBounds = GetWindowPlacement();
			}
		}

		// Runs on both entry and exit. On exit IsFullscreen already reads false, so CanResize
		// yields the stored value.
		UpdateWindowStyle(CanResize, isFullscreen);
	}

	public bool CanClose
	{
		get => GetCanClose(this);
		set => SetCanClose(this, value);
	}

	public static bool GetCanClose(Window window) => (bool)window.GetValue(CanCloseProperty);
	public static void SetCanClose(Window window, bool value) => window.SetValue(CanCloseProperty, value);
	public bool CanResize
	{
		// Reports false while fullscreen whatever the stored value is; the static GetCanResize
		// returns only the stored value.
		get => GetCanResize(this) && !IsFullscreen;
		set => SetCanResize(this, value);
	}
	public static bool GetCanResize(Window window) => (bool)window.GetValue(CanResizeProperty);
	public static void SetCanResize(Window window, bool value) => window.SetValue(CanResizeProperty, value);
	public bool CanMove
	{
		// Like CanResize, this is false while fullscreen.
		get => GetCanMove(this) && !IsFullscreen;
		set => SetCanMove(this, value);
	}
	public static bool GetCanMove(Window window) => (bool)window.GetValue(CanMoveProperty);
	public static void SetCanMove(Window window, bool value) => window.SetValue(CanMoveProperty, value);

	protected override void OnSourceInitialized(EventArgs e)
	{
		base.OnSourceInitialized(e);

		// Attach our WndProc handler to the Window
		HwndSource source = HwndSource.FromHwnd(WindowHelper.Handle);
		// The hook can only be added once the HwndSource for the handle exists; it is removed
		// again on WM_DESTROY.
		source.AddHook(HwndSourceHook);
	}

	protected virtual IntPtr HwndSourceHook(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
	{
		// Messages not listed leave handled false and return zero, so WPF's default processing
		// runs.
		switch ((uint)msg)
		{
			// WM_DESTROY
			case 0x2:
				HwndSource.FromHwnd(hWnd)?.RemoveHook(HwndSourceHook);
				break;

			// WM_MOUSEMOVE
			case 0x200:
			// WM_NCMOUSELEAVE, WM_MOUSELEAVE
			case 0x2A2:
			case 0x2A3:
				// If mouse is moved or leaves, clear hover state
				TitleBarButtonTracker.ClearTrackedButton();
				break;

			case 0x0083: // WM_NCCALCSIZE
				return WmNcCalcSize((HWND)hWnd, wParam.WPARAM(), lParam.LPARAM(), ref handled);

			case 0x0084: // WM_NCHITTEST
				return WmNcHitTest(hWnd, lParam.LPARAM(), ref handled);

			case 0x00A0: // WM_NCMOUSEMOVE
				// handled takes the tracker's result, so default non-client processing runs
				// whenever the tracker returns false.
				handled = TitleBarButtonTracker.HoverTrackedButton(lParam.LPARAM());
				break;

			case 0x00A1: // WM_NCLBUTTONDOWN
				handled = TitleBarButtonTracker.PressTrackedButton(lParam.LPARAM());
				break;

			case 0x00A2: // WM_NCLBUTTONUP
				handled = TitleBarButtonTracker.ClickTrackedButton(lParam.LPARAM());
				break;

			case PInvoke.WM_SETTEXT:
			case 0x0080: // WM_SETICON
				// The default handler runs here inside a SuppressRedrawScope, and handled keeps
				// WPF from processing the message a second time.
				using (new SuppressRedrawScope((HWND)hWnd))
				{
					handled = true;
					return (IntPtr)PInvoke.DefWindowProc((HWND)hWnd, (uint)msg, wParam.WPARAM(), lParam.LPARAM());
				}

			// WM_NCRBUTTONDOWN, WM_NCRBUTTONUP, and WM_NCRBUTTONDBLCLK are not translated to client
			// messages by default
			case 0x00A4: // WM_NCRBUTTONDOWN
			case 0x00A5: // WM_NCRBUTTONUP
			case 0x00A6: // WM_NCRBUTTONDBLCLK
				// Subtracting 0xA4 gives 0, 1 or 2 for down, up and double-click. Adding
				// WM_RBUTTONDOWN (0x204) then yields 0x204, 0x205 or 0x206.
				TranslateNonClientMouseMessageToClient((HWND)hWnd, (uint)(msg - 0xA4), wParam.WPARAM(), lParam.LPARAM());
				handled = true;
				break;

			case PInvoke.WM_SYSCOMMAND:
				WmSysCommand((HWND)hWnd, wParam.WPARAM(), lParam.LPARAM(), ref handled);
				break;

			case 0x46: // WM_WINDOWPOSCHANGING
				WmWindowPosChanging((HWND)hWnd, lParam.LPARAM());
				break;

			case 0x47: // WM_WINDOWPOSCHANGED
				WmWindowPosChanged((HWND)hWnd, (LPARAM)lParam);
				break;

			case 0x007C: // WM_STYLECHANGING
				// The STYLESTRUCT is rewritten in place and handled stays false, so default
				// processing continues with the adjusted style.
				return WmStyleChanging(wParam, lParam);
		}
		return IntPtr.Zero;
	}
	private static void TranslateNonClientMouseMessageToClient(HWND hWnd, uint msg, WPARAM wParam, LPARAM lParam)
	{
		// Non-client messages carry screen coordinates, while the client messages sent below
		// expect client coordinates.
		POINT clientCoords = new POINT() { x = lParam.X(), y = lParam.Y() };
		PInvoke.ScreenToClient(hWnd, ref clientCoords);

		uint translateMsg = msg + 0x0204; // WM_RBUTTONDOWN

		// The state of the middle and extended mouse buttons is not provided in the wParam, so we have to get
		// MouseUtils to return the state of the buttons for us instead.
		var keyStates = new WPARAM((nuint)MouseUtils.PressedMouseButtons);
		// SendMessage is synchronous, so the client handler finishes before the hook marks the
		// message handled.
		PInvoke.SendMessage(hWnd, translateMsg, keyStates, clientCoords.LPARAM());
	}
	private IntPtr WmNcCalcSize(HWND hWnd, WPARAM wParam, LPARAM lParam, ref bool handled)
	{
		/* WM_NCCALCSIZE message sent when size and position values are being calculated. 

			See: https://msdn.microsoft.com/en-us/library/windows/desktop/ms632634(v=vs.85).aspx
			**************************
			wParam = TRUE or FALSE.

				If wParam is TRUE, it means your window's size and position values will change, and lParam points to the new coordinates that windows is asking you what you want the new client area to be at these new coordinates.

				If wParam is FALSE, it means the reverse. Your client area hasn't changed and lParam points to that client area. You shouldn't change anything and just return 0 immediately

			lParam = if the wParam is TRUE -> lParam points to NCCALCSIZE_PARAMS
			otherwise
				if the wParam is FALSE -> lParam points to a RECT structure:
					* lParam[in] points to a RECT that contains the proposed window rectangle for the window.
					* lParam[out] points to a RECT that contains the coordinates of the new client rectangle corresponding to the specified window rectangle.
		*/

		var context = new NcCalcSizeContext
		{
			hWnd = hWnd,
			wParam = wParam,
			lParam = lParam,
			window = this,
		};

		// Both branches return zero after writing the adjusted rectangle back, so the window
		// rectangle minus AdjustClientRect's insets becomes the client area.
		handled = true;
		if (context.wParam.Value != 0)
		{
			var nccsp = (NCCALCSIZE_PARAMS)Marshal.PtrToStructure((nint)context.lParam, typeof(NCCALCSIZE_PARAMS));

			// Only the first rectangle, the proposed new window rectangle, is turned into the
			// client rectangle.
			AdjustClientRect(ref nccsp.rgrc[0], ref context);

			Marshal.StructureToPtr(nccsp, (nint)context.lParam, true);
		}
		else
		{
			var rc = (RECT)Marshal.PtrToStructure((nint)context.lParam, typeof(RECT));
			AdjustClientRect(ref rc, ref context);
			Marshal.StructureToPtr(rc, (nint)context.lParam, true);
		}
		return IntPtr.Zero;
	}
	private IntPtr WmNcHitTest(IntPtr hWnd, LPARAM lParam, ref bool handled)
	{
		// hack in a test for a null source...seems to happen early on.
		if (PresentationSource.FromVisual(this) == null)
		{
			// Without a presentation source PointFromScreen cannot convert the point, so it is
			// reported as hitting nothing.
			return new IntPtr(HTNOWHERE);
		}

		// Screen coordinates packed in lParam are converted to window-relative logical units for
		// the visual hit test.
		var screenPoint = new Point(lParam.LoWord(), lParam.HiWord());
		var point = PointFromScreen(screenPoint);

		DependencyObject visualHit = null;
		// Only the first visible element under the point is kept.
		VisualTreeUtility.HitTestVisibleElements(
			this,
			target =>
			{
				visualHit = target.VisualHit;
				return HitTestResultBehavior.Stop;
			},
			new PointHitTestParameters(point));

		int hit = HTNOWHERE;

		// Walks up from that element through visual or logical parents; the first INonClientArea
		// returning a code other than HTNOWHERE wins, so inner areas take precedence over outer
		// ones.
		while (visualHit != null)
		{
			if (visualHit is INonClientArea ncArea)
			{
				hit = ncArea.HitTest(screenPoint);
				if (hit != HTNOWHERE) break;
			}

			visualHit = visualHit.GetVisualOrLogicalParent();
		}

		if (hit == HTNOWHERE)
		{
			// Below the top border thickness nothing is claimed, and the message is left unhandled
			// for default processing.
			if (point.Y > BorderThickness.Top)
			{
				handled = false;
				return IntPtr.Zero;
			}

			// A maximized or fullscreen window gets no top resize edge, so the strip counts as
			// client area.
			if (WindowState == WindowState.Maximized || IsFullscreen)
			{
				hit = HTCLIENT;
			}
			else
			{
				if (point.X <= LogicalResizeBorder.Width)
				{
					hit = HTTOPLEFT;
				}
				else if (point.X >= (ActualWidth - LogicalResizeBorder.Width * 3))
				{
					hit = HTTOPRIGHT;
				}
				else
				{
					hit = HTTOP;
				}
			}
		}

		handled = true;
		return new IntPtr(hit);
	}
	private void WmWindowPosChanging(HWND hWnd, LPARAM lParam)
	{
		var wp = (WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WINDOWPOS));
		var flags = wp.flags;

		// Only calls that both move and size with a positive size are overridden; calls that only
		// reorder or change the frame pass unchanged.
		if (flags.HasFlag(SET_WINDOW_POS_FLAGS.SWP_NOSIZE) ||
			flags.HasFlag(SET_WINDOW_POS_FLAGS.SWP_NOMOVE) ||
			wp.cx <= 0 ||
			wp.cy <= 0)
		{
			return;
		}

		// Priority is the rectangle of a running SetWindowPos, then the fullscreen bounds, then
		// the one-shot restore rectangle.
		Rect pos = Rect.Empty;
		if (WindowPosInTransaction != null)
		{
			pos = WindowPosInTransaction.Value;
		}
		else if (IsFullscreen)
		{
			pos = FullscreenBounds;
		}
		else if (useLogicalSizeForRestore)
		{
			// Converted to device units because WINDOWPOS is in pixels. Clearing both fields
			// limits the override to a single position change.
			pos = this.LogicalToDeviceUnits(logicalSizeForRestore);
			logicalSizeForRestore = Rect.Empty;
			useLogicalSizeForRestore = false;
		}

		if (pos != Rect.Empty)
		{
			wp.x = (int)pos.X;
			wp.y = (int)pos.Y;
			wp.cx = (int)pos.Width;
			wp.cy = (int)pos.Height;

			Marshal.StructureToPtr(wp, lParam, true);
		}
	}
	private void WmWindowPosChanged(HWND hWnd, LPARAM lParam)
	{
		// Every completed position change rechecks the owner's z-order.
		UpdateZOrder();
	}
	private IntPtr WmStyleChanging(IntPtr wParam, IntPtr lParam)
	{
		var stylestruct = Marshal.PtrToStructure<STYLESTRUCT>(lParam);
		// Only the regular style is rewritten, so however the style gets set, caption and frame
		// bits stay in line with CanResize, IsFullscreen and title visibility. Extended-style
		// changes pass untouched.
		if (wParam.ToInt64() == (int)WINDOW_LONG_PTR_INDEX.GWL_STYLE) // GWL_STYLE
		{
			var style = (WINDOW_STYLE)stylestruct.styleNew;
			stylestruct.styleNew = (uint)CalculateWindowStyle(style, CanResize, IsFullscreen);
			Marshal.StructureToPtr(stylestruct, lParam, true);
		}
		return IntPtr.Zero;
	}

	private void WmSysCommand(HWND hWnd, WPARAM wParam, LPARAM lParam, ref bool handled)
	{
		var sc = (uint)wParam.Value & 0xFFF0;
		// While fullscreen, no restore rectangle is tracked.
		if (!IsFullscreen)
		{
			var regularRect = new Rect(Left, Top, Width, Height);
			// Captures the normal-state rectangle just before the window leaves it. This is
			// skipped when the window is snapped to a monitor, so a snapped size is never restored
			// as the normal size.
			if ((sc == PInvoke.SC_MAXIMIZE || sc == PInvoke.SC_MINIMIZE || sc == PInvoke.SC_MOVE || sc == PInvoke.SC_SIZE) &&
				WindowState == WindowState.Normal &&
				!MonitorUtils.IsAeroSnappedToMonitor(this.LogicalToDeviceUnits(regularRect), hWnd))
			{
				logicalSizeForRestore = regularRect;
			}

			// Fix Windows issue with custom WindowChrome Caption, that when minimized, the window shows in the wrong position.
			if (sc == PInvoke.SC_RESTORE && WindowState != WindowState.Minimized &&
				logicalSizeForRestore.Width > 0 && logicalSizeForRestore.Height > 0)
			{
				// Restoring from a non-minimized state reapplies the remembered logical rectangle.
				// Arming useLogicalSizeForRestore makes the next WM_WINDOWPOSCHANGING force the
				// same rectangle in device units.
				Left = logicalSizeForRestore.Left;
				Top = logicalSizeForRestore.Top;
				Width = logicalSizeForRestore.Width;
				Height = logicalSizeForRestore.Height;

				useLogicalSizeForRestore = true;
			}
		}
		else if (sc == PInvoke.SC_MAXIMIZE && IsFullscreen)
		{
			// Maximize is swallowed while fullscreen, so the window keeps its fullscreen bounds.
			handled = true;
		}
	}

	private void EnterFullscreen()
	{
		using var suppressTransitions = new SuppressTransitionsScope(Handle);

		if (FullscreenBounds == Rect.Empty)
		{
			FullscreenBounds = this.GetMonitorRect();
		}

		// SetWindowPos lets WmWindowPosChanging enforce the bounds. WindowState is set to Normal
		// afterwards, and WindowedState already holds the earlier state for ExitFullscreen.
		SetWindowPos(FullscreenBounds);
		WindowState = WindowState.Normal;

		// A frame-change call with no move or size makes Windows send WM_NCCALCSIZE again, so the
		// fullscreen client rectangle takes effect.
		PInvoke.SetWindowPos(Handle, HWND.Null, 0, 0, 0, 0,
			SET_WINDOW_POS_FLAGS.SWP_FRAMECHANGED |
			SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE |
			SET_WINDOW_POS_FLAGS.SWP_NOZORDER |
			SET_WINDOW_POS_FLAGS.SWP_NOSIZE |
			SET_WINDOW_POS_FLAGS.SWP_NOMOVE);
	}
	private void ExitFullscreen()
	{
		using var suppressTransitions = new SuppressTransitionsScope(Handle);

		// Cleared so the next entry measures the monitor again unless bounds are set explicitly.
		FullscreenBounds = Rect.Empty;
		if (WindowedBounds != Rect.Empty)
		{
			SetWindowPos(WindowedBounds);
			WindowedBounds = Rect.Empty;
		}

		// If we were maximized in the windowed state, we still need to re-apply the WS_MAXIMIZE style that was removed
		// when entering fullscreen. Setting WindowState = WindowState.Maximized will do that, but we can only do it
		// after SWP_FRAMECHANGED has been applied (hence after SetWindowPos above), or the Win32 Window Manager will
		// (re)apply the WS_MAXIMIZE style when SWP_FRAMECHANGED is set.
		if (WindowedState == WindowState.Maximized)
		{
			WindowState = WindowedState;
		}
	}

	public Rect GetWindowPlacement()
	{
		var wpl = new WINDOWPLACEMENT();
		// length must hold the structure size before GetWindowPlacement fills it.
		wpl.length = (uint)Marshal.SizeOf(typeof(WINDOWPLACEMENT));
		PInvoke.GetWindowPlacement(Handle, ref wpl);

		var pos = wpl.rcNormalPosition.ToRect();
		// rcNormalPosition is in workspace coordinates unless the window has WS_EX_TOOLWINDOW, so
		// only other windows get their corner converted to screen coordinates. The size is
		// unchanged.
		if ((this.GetExStyle() & WINDOW_EX_STYLE.WS_EX_TOOLWINDOW) == 0)
		{
			pos.Location = pos.TopLeft.ToScreenArea();
		}

		return pos;
	}
	public void SetWindowPlacement(Rect pos)
	{
		var wpl = new WINDOWPLACEMENT();
		wpl.length = (uint)Marshal.SizeOf(typeof(WINDOWPLACEMENT));
		// Read first, so showCmd and the other fields keep their current values and only the
		// normal rectangle changes.
		PInvoke.GetWindowPlacement(Handle, ref wpl);

		if ((this.GetExStyle() & WINDOW_EX_STYLE.WS_EX_TOOLWINDOW) == 0)
		{
			// TopLeft needs to be ensured to be converted to work area, as opposed to screen area, in case we're
			// restoring to an area, for example, the primary monitor, which does not have a (-8, -8) work area. For
			// example, given a (-8, -8) work area, and a user who previously used a maximized window, the system would
			// try to restore the window beyond the viewable area entirely (to somewhere maximized window would have been).
			var workArea = pos.TopLeft.ToWorkArea();
			wpl.rcNormalPosition.left = workArea.X.ToInt32();
			wpl.rcNormalPosition.top = workArea.Y.ToInt32();
		}
		else
		{
			wpl.rcNormalPosition.left = pos.X.ToInt32();
			wpl.rcNormalPosition.top = pos.Y.ToInt32();
		}

		// Right and bottom are built from the converted corner plus the size, so a rectangle from
		// GetWindowPlacement round-trips.
		wpl.rcNormalPosition.right = wpl.rcNormalPosition.left + pos.Width.ToInt32();
		wpl.rcNormalPosition.bottom = wpl.rcNormalPosition.top + pos.Height.ToInt32();

		// Don't attempt to show the window if it's not visible. This allows us to save the placement state without forcing
		// the window to show.
		if (!IsVisible)
		{
			wpl.showCmd = SHOW_WINDOW_CMD.SW_HIDE;
		}

		PInvoke.SetWindowPlacement(Handle, ref wpl);
	}

	public void SetWindowPos(Rect pos)
	{
		// Set only for the duration of the call, so WmWindowPosChanging forces exactly this
		// rectangle; SWP_FRAMECHANGED also recomputes the non-client area.
		WindowPosInTransaction = pos;
		PInvoke.SetWindowPos((HWND)WindowExtensions.Handle(this), PInvoke.HWND_TOP,
			pos.Left.ToInt32(),
			pos.Top.ToInt32(),
			pos.Width.ToInt32(),
			pos.Height.ToInt32(),
			SET_WINDOW_POS_FLAGS.SWP_ASYNCWINDOWPOS |
			SET_WINDOW_POS_FLAGS.SWP_FRAMECHANGED |
			SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE |
			SET_WINDOW_POS_FLAGS.SWP_NOZORDER);
		WindowPosInTransaction = null;
	}

	private void UpdateZOrder()
	{
		if (updatingZOrder)
		{
			return;
		}

		try
		{
			updatingZOrder = true;
			// Only owned windows take part; a window without an owner leaves the z-order alone.
			if (WindowHelper.Owner != IntPtr.Zero)
			{
				UpdateZOrderOfOwner((HWND)WindowHelper.Owner);
			}
		}
		finally
		{
			updatingZOrder = false;
		}
	}
	private void UpdateZOrderOfOwner(HWND hwndOwner)
	{
		var lastOwnedWindow = HWND.Null;
		// Scans the top-level windows of the calling thread and keeps the last one enumerated
		// whose owner is hwndOwner.
		PInvoke.EnumThreadWindows(PInvoke.GetCurrentThreadId(), (hwnd, lParam) =>
		{
			var owner = PInvoke.GetWindow(hwnd, GET_WINDOW_CMD.GW_OWNER);
			if (owner == hwndOwner)
			{
				lastOwnedWindow = hwnd;
			}
			return true;
		}, (LPARAM)IntPtr.Zero);

		if (lastOwnedWindow != IntPtr.Zero)
		{
			// GW_HWNDPREV is the window directly above the owner. When that is not the chosen
			// owned window, the owner is inserted just behind it, which leaves that window above
			// its owner.
			var hwndInsertAfter = PInvoke.GetWindow(hwndOwner, GET_WINDOW_CMD.GW_HWNDPREV);
			if (hwndInsertAfter != lastOwnedWindow)
			{
				PInvoke.SetWindowPos(hwndOwner, lastOwnedWindow, 0, 0, 0, 0,
					SET_WINDOW_POS_FLAGS.SWP_NOSIZE |
					SET_WINDOW_POS_FLAGS.SWP_NOMOVE |
					SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE);
			}
		}
	}

	private void UpdateWindowStyle(bool canResize, bool isFullscreen)
	{
		// Before the handle exists nothing is changed; WmStyleChanging applies the same
		// calculation to later style changes.
		if (Handle == IntPtr.Zero)
		{
			return;
		}

		var style = this.GetStyle();
		var newStyle = CalculateWindowStyle(style, canResize, isFullscreen);
		this.SetStyle(newStyle);

		// The frame-change call makes the new style and non-client size take effect without
		// moving, resizing or activating the window.
		PInvoke.SetWindowPos(Handle, HWND.Null, 0, 0, 0, 0,
			SET_WINDOW_POS_FLAGS.SWP_FRAMECHANGED |
			SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE |
			SET_WINDOW_POS_FLAGS.SWP_NOZORDER |
			SET_WINDOW_POS_FLAGS.SWP_NOSIZE |
			SET_WINDOW_POS_FLAGS.SWP_NOMOVE);
	}
	private WINDOW_STYLE CalculateWindowStyle(WINDOW_STYLE style, bool canResize, bool isFullscreen)
	{
		if (isFullscreen)
		{
			// Fullscreen drops every frame part except the minimize box.
			style &= ~(WINDOW_STYLE.WS_CAPTION | WINDOW_STYLE.WS_SYSMENU | WINDOW_STYLE.WS_THICKFRAME | WINDOW_STYLE.WS_MAXIMIZEBOX);
			style |= WINDOW_STYLE.WS_MINIMIZEBOX;
		}
		else
		{
			// Windowed mode starts from the full overlapped style, then removes caption parts when
			// the title is hidden and sizing parts when resizing is off. A resizable window with a
			// visible title keeps all of WS_OVERLAPPEDWINDOW.
			style |= WINDOW_STYLE.WS_OVERLAPPEDWINDOW;
			if (!TitleBar.GetIsTitleVisible(this))
			{
				style &= ~(WINDOW_STYLE.WS_CAPTION | WINDOW_STYLE.WS_SYSMENU | WINDOW_STYLE.WS_MINIMIZEBOX | WINDOW_STYLE.WS_MAXIMIZEBOX);
			}
			if (!canResize)
			{
				style &= ~(WINDOW_STYLE.WS_MINIMIZEBOX | WINDOW_STYLE.WS_MAXIMIZEBOX | WINDOW_STYLE.WS_THICKFRAME);
			}
		}

		return style;
	}

	private void AdjustClientRect(ref RECT rect, ref NcCalcSizeContext context)
	{
		// For a maximized window, the default WM_NCCALCSIZE result is the starting point;
		// DefWindowProc writes it into lParam, and it is read back from there.
		if (PInvoke.IsZoomed(context.hWnd))
		{
			PInvoke.DefWindowProc(context.hWnd, 0x0083, context.wParam, context.lParam);

			// Recalculate the maximized size of the current window
			rect = context.wParam.Value != 0 ? ((NCCALCSIZE_PARAMS)Marshal.PtrToStructure(context.lParam.Value, typeof(NCCALCSIZE_PARAMS))).rgrc[0] : (RECT)Marshal.PtrToStructure(context.lParam.Value, typeof(RECT));

			if (!IsFullscreen)
			{
				// The top is raised by the caption height in device units plus one, rounded up, so
				// the client area covers the caption strip. At 150% scale a 23-unit caption gives
				// ceil(34.5 + 1) = 36 pixels.
				var captionSize = new Size(0, SystemParameters.CaptionHeight);

				// Remove window caption
				rect.top -= (int)Math.Ceiling(context.window.LogicalToDeviceUnits(captionSize).Height + 1); // extra border to account for rounding

				// If the monitor has no reserved work area (e.g. an auto-hide taskbar), indent the edge of the taskbar
				// so it can still be shown.
				MONITORINFO monitorInfo = MonitorUtils.MonitorInfoFromWindow(context.hWnd, MonitorUtils.DefaultTo.Nearest);
				// Equal monitor and work areas mean no reserved work area. The client rectangle is
				// then pulled one pixel in from the taskbar edge that ABM_GETTASKBARPOS reports,
				// and left as is when that call fails and the edge is -1.
				if (monitorInfo.rcMonitor.Height() == monitorInfo.rcWork.Height() &&
					monitorInfo.rcMonitor.Width() == monitorInfo.rcWork.Width())
				{
					APPBARDATA abd = new APPBARDATA();
					abd.cbSize = (uint)Marshal.SizeOf(typeof(APPBARDATA));
					long abEdge = Convert.ToBoolean((int)PInvoke.SHAppBarMessage(5u /* ABM_GETTASKBARPOS */, ref abd)) ? abd.uEdge : -1;

					// We need a margin for AppBars, so update the working area to compensate for that
					switch (abEdge)
					{
						// Taskbar on top
						case 1:
							++rect.top;
							break;
						
						// Taskbar on left
						case 0:
							++rect.left;
							break;

						// Taskbar on right
						case 2:
							--rect.right;
							break;

						// Taskbar on bottom
						case 3:
							--rect.bottom;
							break;
					}
				}
			}
		}
		else if (!IsFullscreen)
		{
			// A normal window keeps its top edge in the client area and insets only the left,
			// right and bottom; a border of 6 at 150% scale gives 9 pixels. A fullscreen window
			// that is not maximized keeps its whole rectangle as client area.
			var deviceBorderSize = this.LogicalToDeviceUnits(LogicalResizeBorder);
			rect.left += (int)deviceBorderSize.Width;
			rect.right -= (int)deviceBorderSize.Width;
			rect.bottom -= (int)deviceBorderSize.Height;
		}
	}

	/// <summary>
	/// Bundles the message arguments, so AdjustClientRect can run DefWindowProc again and reread
	/// lParam.
	/// </summary>
	private struct NcCalcSizeContext
	{
		public HWND hWnd;
		public WPARAM wParam;
		public LPARAM lParam;
		public ModernChromeWindow window;
	}
}
