using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Remote.Views;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.UI.Contracts;
using Windows.Win32;

namespace EvteTo.Elbelix.Client.Remote.Services
{
    /// <summary>
    /// Wraps the window that hosts a remote session.
    /// </summary>
    internal class RemoteWindowService : WindowService, IRemoteWindowService
    {
        private ILogger? logger;
        private IMonitorService? monitorService;
        private IContentDialogService? contentDialogService;

        /// <summary>
        /// Occurs when the work area for this window has been changed.
        /// </summary>
        public event EventHandler<EventArgs>? WorkareaChanged;

        private ModernWindow? RemoteWindow => AssociatedObject as ModernWindow;

        private IRemoteHostContainer? RemoteHostContainer => AssociatedObject as IRemoteHostContainer;

        private ElbelixRemoteHost? RemoteHost => RemoteHostContainer?.ElbelixRemoteHost;

        private RemoteShadeBar? ShadeBar { get; set; }

        private bool IsMultimon { get; set; }

        private IEnumerable<IMonitor>? selectedMonitors;

        #region IRemoteWindow

        /// <summary>
        /// Indicates whether the remote window is in the full screen mode.
        /// </summary>
        public bool IsFullscreen
        {
            get => RemoteWindow!.IsFullscreen;
            // Any open content dialog for this window is hidden before the mode switches, so no
            // dialog outlives the layout it was placed in.
            private set
            {
                contentDialogService!.Hide(this, null);
                RemoteWindow!.IsFullscreen = value;
            }
        }

        /// <summary>
        /// Gets the monitor on which the window is running.
        /// </summary>
        public IMonitor? Monitor
        {
            get
            {
                // Without a handle the window has no monitor yet; once it has one, the primary
                // monitor is the fallback.
                var handle = Handle;
                if (handle == nint.Zero)
                {
                    return null;
                }

                return monitorService!.GetMonitor(handle) ?? monitorService!.Primary;
            }
        }

        /// <summary>
        /// Gets or sets the bounds of the remote window in the windowed mode.
        /// </summary>
        public Rect WindowedBounds
        {
            get => RemoteWindow!.WindowedBounds;
            set => RemoteWindow!.WindowedBounds = value;
        }

        /// <summary>
        /// Gets or sets the state of the remote window in the windowed mode.
        /// </summary>
        public WindowState WindowedState
        {
            get => RemoteWindow!.WindowedState;
            set => RemoteWindow!.WindowedState = value;
        }

        /// <summary>
        /// Indicates whether the shade bar is visible.
        /// </summary>
        public bool IsShadeBarVisible => ShadeBar?.IsVisible == true;

        /// <summary>
        /// Indicates whether the shade bar has grabbed foucus.
        /// </summary>
        public bool IsGrabbed { get; set; }

        /// <summary>
        /// Indicates whether the remote is enabled for input.
        /// </summary>
        public bool IsRemoteEnabled
        {
            get => RemoteHost!.IsEnabled;
            set => RemoteHost!.IsEnabled = value;
        }

        /// <summary>
        /// Indicates whether the shade bar is allowed to show.
        /// </summary>
        public bool AllowShadeBar { get; set; } = false;

        /// <summary>
        /// Gets or sets whether the initial pin state of the shade bar.
        /// </summary>
        public bool InitialPinState { get; set; } = false;

        /// <summary>
        /// Asynchronously displays a content dialog.
        /// </summary>
        /// <param name="title">The title of the content dialog.</param>
        /// <param name="content">The content of the content dialog.</param>
        /// <param name="primaryButton">The primary button of the content dialog.</param>
        /// <param name="secondaryButton">The secondary button of the content dialog.</param>
        /// <param name="defaultButton">The default button of the content dialog.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public Task<ContentDialogResult> ShowContentDialogAsync(string title, string content,
            string? primaryButton = null, string? secondaryButton = null,
            ContentDialogButton defaultButton = ContentDialogButton.Primary)
        {
            var dialog = contentDialogService!.CreateReadableContentDialog(title, content);
            dialog.PrimaryButtonText = primaryButton;
            dialog.SecondaryButtonText = secondaryButton;
            dialog.DefaultButton = defaultButton;

            // Focus returns to the shade bar after the dialog starts closing, queued so it runs
            // once the dialog has let go of focus.
            dialog.Closing += (d, _) => Async(() => FocusOnShadeBar());

            dialog.Opened += (_, _) => { };

            if (IsVisible)
            {
                // A minimized window is restored first so the dialog is not shown over a window
                // the user cannot see.
                if (WindowState == WindowState.Minimized)
                {
                    Restore();
                }

                // Across several monitors the dialog is placed on the adorner layer of the remote
                // view; on one monitor it is shown normally while the host's airspace mitigation
                // is held.
                if (IsMultimon)
                {
                    dialog.Closed += OnDialogClosed;
                    dialog.Loaded += OnDialogLoaded;
                    // The border gives the dialog a single container on the adorner layer, which
                    // is removed again when the dialog closes.
                    ShowAdornedContent(new Border { Child = dialog });
                }
                else
                {
                    dialog.Closing += OnDialogClosing;
                    RemoteHostContainer?.RequestAirspaceMitigation();
                }
            }

            // When the window is hidden, the last argument is true; the dialog is still handed to
            // the service.
            return contentDialogService.ShowAsync(dialog, AssociatedObject!, this, !IsVisible);

            void OnDialogClosed(ContentDialog dialog, ContentDialogClosedEventArgs e)
            {
                // Each handler unsubscribes itself, so it runs at most once per dialog.
                dialog.Closed -= OnDialogClosed;
                HideAdornedContent();
            }

            void OnDialogLoaded(object d, RoutedEventArgs e)
            {
                // The dialog's LayoutRoot background is made transparent so it does not cover the
                // remote view across the adorner layer; if no element has that name, nothing
                // changes.
                var layoutRoot = (Grid?)dialog.FindDescendantByName("LayoutRoot");
                if (layoutRoot != null)
                {
                    layoutRoot.Background = Brushes.Transparent;
                }
            }

            void OnDialogClosing(ContentDialog dialog, ContentDialogClosingEventArgs e)
            {
                dialog.Closing -= OnDialogClosing;
                RemoteHostContainer?.ReleaseAirspaceMitigation();
            }
        }

        /// <summary>
        /// Shows the dialog asynchronously.
        /// </summary>
        /// <typeparam name="T">The type of the dialog window.</typeparam>
        /// <param name="context">The context of the dialog window.</param>
        /// <param name="showInTaskbar">Whether show the dialog window in taskbar.</param>
        /// <param name="showActivated">Whether the dialog window is activated after showing.</param>
        /// <param name="callback">The callback action after the dialog is closed.</param>
        public void ShowDialog<T>(object context, bool showInTaskbar = false, bool showActivated = true, Action? callback = null) where T : System.Windows.Window, new()
        {
            Window? owner = null;
            var startupLocation = WindowStartupLocation.CenterScreen;

            // The dialog is owned by this window only while it is visible and not minimized;
            // otherwise it has no owner and opens centred on the screen.
            if (Visibility == Visibility.Visible && WindowState != WindowState.Minimized)
            {
                owner = AssociatedObject;
                startupLocation = WindowStartupLocation.Manual;
            }

            var dialog = new T
            {
                DataContext = context,
                Owner = owner,
                ShowInTaskbar = showInTaskbar,
                ShowActivated = showActivated,
                WindowStartupLocation = startupLocation
            };

            dialog.Loaded += (s, e) =>
            {
                if (dialog.Owner != null)
                {
                    RestrictInOwnerScreen(dialog);
                }

                dialog.Activate();
            };

            // Each time the dialog is activated it is brought to the top again.
            dialog.Activated += (s, e) => dialog.SetTopWindow(null, true);

            dialog.Closed += (s, e) =>
            {
                // Ownership is checked for a loaded owner, so activation is not attempted on a
                // window that has already gone.
                if (dialog.Owner?.IsLoaded == true)
                {
                    dialog.Owner.Activate();
                }

                // The callback is cleared before it is invoked, so a second Closed event cannot
                // run it twice.
                var closeCallback = callback;
                callback = null;
                closeCallback?.Invoke();
            };

            dialog.Show();
        }

        /// <summary>
        /// Places the window 200 units right of and below its owner's frame, then pulls it back
        /// inside the owner monitor's working area.
        /// </summary>
        private void RestrictInOwnerScreen(Window window)
        {
            if (window.Owner is null || !window.Owner.IsWindow())
            {
                return;
            }    

            var bounds = window.Owner.GetExtendedFrameBounds();
            // Frame bounds come in device pixels and are converted to logical units before use as
            // Left and Top.
            var loc = DpiAwareness.DeviceToLogicalUnits(window, bounds.Location);

            var workingArea = monitorService!.GetMonitor(window.Owner.Handle()).WorkingArea.ToRect();

            // An infinite coordinate means the conversion failed, and the window is left where it
            // is.
            if (double.IsInfinity(loc.X) || double.IsInfinity(loc.Y))
            {
                logger!.For().Debug("Couldn't reposition the window with {Rect}.", bounds);
                return;
            }

            // For example, an owner at (100, 50) puts the window at (300, 250); with a width of
            // 500 and a working area ending at 700, Left becomes 200.
            window.Left = loc.X + 200;
            window.Top = loc.Y + 200;

            var right = workingArea.Right;
            if (window.Left + window.ActualWidth > right)
            {
                // Only the right and bottom edges are clamped; a window wider than the working
                // area can still end up left of it.
                window.Left = Math.Min(right - window.ActualWidth, window.Left);
            }

            var bottom = workingArea.Bottom;
            if (window.Top + window.ActualHeight > bottom)
            {
                window.Top = Math.Min(bottom - window.ActualHeight, window.Top);
            }

            logger!.For().Debug("Reposition window to ({Left}, {Top}, {Width}, {Height}).",
                window.Left, window.Top, window.Width, window.Height);
        }

        /// <summary>
        /// Hides the remote window asynchronously.
        /// </summary>
        /// <param name="callback">The callback function after the dialog is hidden.</param>
        public void HideAsync(Action callback)
        {
            // Dialogs are hidden first and the window is hidden only once that has finished; the
            // callback runs even when no window exists.
            contentDialogService!.Hide(this, () =>
            {
                if (IsWindow)
                {
                    logger!.For().Info("The remote window is hidden instead of closed.");
                    Hide();
                }

                callback?.Invoke();
            });
        }

        /// <summary>
        /// Closes the remote window asynchronously.
        /// </summary>
        /// <param name="callback">The callback function after the dialog is closed.</param>
        public void CloseAsync(Action callback)
        {
            contentDialogService!.Hide(this, () =>
            {
                if (IsWindow)
                {
                    // A failure while closing is logged and swallowed so the callback still runs.
                    try
                    {
                        logger!.For().Debug("Closing remote window {Title}...", Title);
                        Close();
                    }
                    catch (Exception e)
                    {
                        logger!.For().Exception(e, "Caught an exception when closing remote window:");
                    }
                }

                callback?.Invoke();
            });
        }

        /// <summary>
        /// Sets the position of this window based on the specified bounds.
        /// </summary>
        /// <param name="windowBounds">The bounds of this window.</param>
        public void SetWindowPlacement(Rect windowBounds)
        {
            RemoteWindow?.SetWindowPlacement(windowBounds);
        }

        /// <summary>
        /// Sets the position of this window based on the specified bounds.
        /// </summary>
        /// <param name="windowBounds">The bounds of this window.</param>
        public void SetWindowPos(Rect windowBounds)
        {
            RemoteWindow?.SetWindowPos(windowBounds);
        }

        /// <summary>
        /// Evaluates the auto-hide status of the shade bar.
        /// </summary>
        /// <param name="flyoutIsOpen">Whether the flyout menu is open.</param>
        public void EvaluateShadeBarAutoHideStatus(bool flyoutIsOpen)
        {
            if (ShadeBar?.IsVisible == true)
            {
                ShadeBar.UpdateAutoHideStatus(flyoutIsOpen);
            }
        }

        /// <summary>
        /// Sets the remote host ready.
        /// </summary>
        public void SetRemoteHostReady()
        {
            RemoteHostContainer?.SetRemoteHostReady();
        }

        /// <summary>
        /// Resizes the remote viewport when the remote window is resized.
        /// </summary>
        /// <param name="width">The new width of the remote viewport.</param>
        /// <param name="height">The new height of the remote viewport.</param>
        public void ResizeRemoteHost(int width, int height)
        {
            RemoteHost?.ResizeRemoteControl(width, height);
        }

        /// <summary>
        /// Enters the full-screen mode if the remote window is displaying in the specified monitors.
        /// </summary>
        /// <param name="monitors">The monitors on which to display in the full screens mode.</param>
        public void EnterFullscreen(IEnumerable<IMonitor>? monitors)
        {
            // The full screen bounds are the union of the chosen monitors' bounds; with none
            // given, the window's own monitor is used. For example, two 1920×1080 monitors side by
            // side give a 3840×1080 rectangle.
            RemoteWindow!.FullscreenBounds = monitors?.Any() == true ?
                monitors.Select(m => m.Bounds).Aggregate((result, rect) => Rect.Union(result, rect)) :
                MonitorRect;
            // Only more than one monitor counts as multi-monitor, which makes dialogs use the
            // adorner layer.
            IsMultimon = monitors?.Count() > 1;
            IsFullscreen = true;
            // The chosen monitors are stored after the switch and passed to the shade bar the next
            // time it is shown.
            selectedMonitors = monitors;
        }

        /// <summary>
        /// Exits the full-screen mode.
        /// </summary>
        public void ExitFullscreen()
        {
            IsMultimon = false;
            IsFullscreen = false;
        }

        /// <summary>
        /// Gets the focused window in the current process.
        /// </summary>
        /// <returns>The HWND of the focused window.</returns>
        public nint GetFocusedWindow()
        {
            // Zero means no window of this process currently has focus in the remote view.
            var hWnd = nint.Zero;

            if (IsVisible)
            {
                // When visible, this window counts only if keyboard focus is in the remote host or
                // a native child of it.
                if (!IsKeyboardFocusWithinRemoteHost())
                {
                    return hWnd;
                }

                // Return this window if it has the focus
                hWnd = Handle;
            }
            else
            {
                // Return the foreground window only if it is the unity host window
                hWnd = PInvoke.GetForegroundWindow();
                if (hWnd == nint.Zero)
                {
                    return hWnd;
                }

                if (new Windows.Win32.Foundation.HWND(hWnd).GetClassName() != "EvteToUnityHostWndClass")
                {
                    return nint.Zero;
                }
            }

            return hWnd;
        }

        /// <summary>
        /// Shows the specified content onto the adorner layer of the remote viewport.
        /// </summary>
        /// <param name="adorner">The content to show.</param>
        public void ShowAdornedContent(UIElement adorner) => RemoteHostContainer?.ShowAdornedContent(adorner);

        /// <summary>
        /// Hides the content on the adorner layer.
        /// </summary>
        public void HideAdornedContent() => RemoteHostContainer?.HideAdornedContent();

        /// <summary>
        /// Shows the specified content as an overlay on the top of the remote viewport.
        /// </summary>
        /// <param name="overlay">The content to show as an overlay.</param>
        public void ShowOverlaidContent(UIElement overlay) => RemoteHostContainer?.ShowOverlaidContent(overlay);

        /// <summary>
        /// Hides the content on the overlay on the top of the remote viewport.
        /// </summary>
        public void HideOverlaidContent() => RemoteHostContainer?.HideOverlaidContent();

        #endregion

        /// <summary>
        /// Sets whether to show shade bar.
        /// </summary>
        /// <param name="show">Whether to show shade bar.</param>
        public void ShowShadeBar(bool show)
        {
            // The shade bar is shown only when the window is visible, not disposed, in full
            // screen, and the bar is allowed.
            if (show)
            {
                if (!IsVisible || IsDisposed)
                {
                    return;
                }

                if (!IsFullscreen)
                {
                    return;
                }

                if (!AllowShadeBar)
                {
                    return;
                }

                // The bar is created once and reused; its monitors are refreshed on every show.
                ShadeBar ??= new RemoteShadeBar(RemoteWindow!, monitorService, logger)
                {
                    DataContext = AssociatedObject!.DataContext,
                    IsPinned = InitialPinState,
                    Title = $"{AssociatedObject!.Title} Shadebar",
                };
                ShadeBar.SelectedMonitors = selectedMonitors?.ToList();

                // Showing is queued and checks disposal again, because the window may be disposed
                // before the queued work runs.
                Async(() =>
                {
                    if (!IsDisposed)
                    {
                        try
                        {
                            ShadeBar?.Show();
                            // This window is made active again after the bar is shown.
                            SetActive();
                        }
                        catch (Exception e)
                        {
                            logger!.For().Exception(e, "Caught an exception when showing shadebar: ");
                        }
                    }
                });
            }
            else
            {
                // Hiding assumes the bar was created earlier; it is hidden only while its window
                // still exists.
                if (ShadeBar!.IsWindow())
                {
                    ShadeBar.Hide();
                }
            }
        }

        /// <summary>
        /// Focus on the shade bar.
        /// </summary>
        public void FocusOnShadeBar() => ShadeBar?.Focus();

        /// <summary>
        /// Returns whether the keyboard focus within the remote host.
        /// </summary>
        /// <returns>Whether the keyboard focus is within the remote host.</returns>
        private bool IsKeyboardFocusWithinRemoteHost()
        {
            // Focus inside a native child window does not show in WPF focus, so the Win32 focused
            // window is also checked against the host handle.
            if (RemoteHost?.IsKeyboardFocused == true || RemoteHost?.IsKeyboardFocusWithin == true)
            {
                return true;
            }
            var focusedChild = PInvoke.GetFocus();
            return (bool)PInvoke.IsChild(new Windows.Win32.Foundation.HWND(RemoteHost!.Handle), focusedChild);
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="hwnd">The window handle.</param>
        /// <param name="msg">The message.</param>
        /// <param name="lParam">The first parameter.</param>
        /// <param name="wParam">The second parameter.</param>
        /// <param name="handled">A value indicating whether the message is handled.</param>
        /// <returns>The result of the message processing.</returns>
        private nint WindowProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
        {
            const uint WM_SIZE = 0x0005;
            const uint WM_SETTINGCHANGE = 0x001A;
            switch ((uint)msg)
            {
                case WM_SIZE:
                    // On minimize, a visible window that is not active is made the active window.
                    if (wParam.ToInt32() == 1 // SIZE_MINIMIZED
                        && IsVisible && !IsActive)
                    {
                        PInvoke.SetActiveWindow(new Windows.Win32.Foundation.HWND(Handle));
                    }
                    break;

                case WM_SETTINGCHANGE:
                    OnSettingChange(lParam, wParam);
                    break;
            }

            // Messages are never marked handled, so normal processing continues.
            return nint.Zero;
        }

        /// <summary>
        /// Responds when the remote window setting is changed.
        /// </summary>
        /// <param name="lParam">The first parameter.</param>
        /// <param name="wParam">The second parameter.</param>
        private void OnSettingChange(nint lParam, nint wParam)
        {
            // 47 is SPI_SETWORKAREA
            logger!.For().Info($"Received message WM_SETTINGCHANGE: lParam={lParam}, wParam={wParam}");
            // Only work area changes raise WorkareaChanged; other setting changes are just logged.
            if (wParam.ToInt32() == 47)
            {
                WorkareaChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #region implemented IFrameworkElementService

        /// <summary>
        /// Called when the service is attached.
        /// </summary>
        /// <param name="container">The service container.</param>
        protected override void OnServiceAttached(IServiceContainer container)
        {
            logger = container.Resolve<IApplication>()?.GetLogger<RemoteWindowService>();
            monitorService = container.Resolve<IMonitorService>();
            contentDialogService = container.Resolve<IContentDialogService>();

            AssociatedObject!.PreviewKeyDown += (s, e) =>
            {
                // Tab moves focus from the remote view or the window into the shade bar, unless
                // the bar holds focus; Shift+Tab lands on its last element.
                if (e.Key == Key.Tab && !IsGrabbed && IsShadeBarVisible)
                {
                    if (IsKeyboardFocusWithinRemoteHost() || AssociatedObject!.IsKeyboardFocused)
                    {
                        // Queued so the key event finishes before focus moves.
                        Async(() =>
                        {
                            if (ShadeBar?.IsVisible == true && ShadeBar.Focus())
                            {
                                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                                {
                                    ShadeBar.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last));
                                }
                                else
                                {
                                    ShadeBar.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                                }
                            }
                        });
                    }
                }
            };

            AssociatedObject!.IsVisibleChanged += (_, e) =>
            {
                logger!.For().Debug("The remote window visibility is changed to {Visibility}.", e.NewValue);
                // The shade bar follows the window's visibility.
                ShowShadeBar(e.NewValue is true);
            };

            AssociatedObject.SourceInitialized += (_, _) =>
            {
                // The IntPtr is available in SourceInitialized event
                var source = HwndSource.FromHwnd(Handle);
                // The hook needs the window handle, so it is added here.
                source.AddHook(new HwndSourceHook(WindowProc));
            };

            // Registration comes last, after every dependency and handler is in place.
            container.Register<IRemoteWindowService>(this);
        }

        #endregion
    }
}
