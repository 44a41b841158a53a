/*
 * Exposes a WPF Window as a service registered in a container under IWindowService, so code with
 * no direct reference can drive the window. Each event and most properties pass straight through
 * to the associated window, and the event accessors subscribe handlers on the window itself. A few
 * members go through extension methods for the handle, monitor and window rectangles, visibility,
 * foreground and restore. Close and Hide first check IsWindow and Show checks IsDisposed, so they
 * are skipped when no window is associated. Every member reads AssociatedObject, which the base
 * class supplies.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Controls.Extensions;

namespace EvteTo.Elbelix.Client.Controls.Mvvm {
    public class WindowService : FrameworkElementService<Window>, IWindowService {

        /// <summary>
        /// Registers this instance, so code that resolves IWindowService gets this service and the
        /// window it wraps.
        /// </summary>
        protected override void OnServiceAttached(IServiceContainer container) {
            container.Register<IWindowService>(this);
        }

        /// <summary>
        /// Maps to the window's SourceInitialized, which fires once the native window exists, not
        /// to FrameworkElement.Initialized.
        /// </summary>
        public event EventHandler Initialized {
            add { AssociatedObject.SourceInitialized += value; }
            remove { AssociatedObject.SourceInitialized -= value; }
        }

        public event EventHandler Activated {
            add { AssociatedObject.Activated += value; }
            remove { AssociatedObject.Activated -= value; }
        }

        public event CancelEventHandler Closing {
            add { AssociatedObject.Closing += value; }
            remove { AssociatedObject.Closing -= value; }
        }

        public event EventHandler ContentRendered {
            add { AssociatedObject.ContentRendered += value; }
            remove { AssociatedObject.ContentRendered -= value; }
        }

        public event EventHandler Deactivated {
            add { AssociatedObject.Deactivated += value; }
            remove { AssociatedObject.Deactivated -= value; }
        }

        public event DpiChangedEventHandler DpiChanged {
            add { AssociatedObject.DpiChanged += value; }
            remove { AssociatedObject.DpiChanged -= value; }
        }

        public event EventHandler Closed {
            add { AssociatedObject.Closed += value; }
            remove { AssociatedObject.Closed -= value; }
        }

        public event EventHandler StateChanged {
            add { AssociatedObject.StateChanged += value; }
            remove { AssociatedObject.StateChanged -= value; }
        }

        public event EventHandler LocationChanged {
            add { AssociatedObject.LocationChanged += value; }
            remove { AssociatedObject.LocationChanged -= value; }
        }

        public string Title { get => AssociatedObject.Title; set => AssociatedObject.Title = value; }

        public WindowState WindowState { get => AssociatedObject.WindowState; set => AssociatedObject.WindowState = value; }

        public SizeToContent SizeToContent { get => AssociatedObject.SizeToContent; set => AssociatedObject.SizeToContent = value; }

        /// <summary>
        /// Reads the property directly but writes through SafeSetVisibility rather than assigning
        /// it.
        /// </summary>
        public Visibility Visibility { get => AssociatedObject.Visibility; set => AssociatedObject.SafeSetVisibility(value); }

        /// <summary>
        /// False when no window is associated.
        /// </summary>
        public bool IsWindow => AssociatedObject?.IsWindow() == true;

        /// <summary>
        /// True when no window is associated or the extension does not return false, so Show does
        /// nothing then.
        /// </summary>
        public bool IsDisposed => AssociatedObject?.IsDisposed() != false;

        public bool ShowInTaskbar { get => AssociatedObject.ShowInTaskbar; set => AssociatedObject.ShowInTaskbar = value; }

        public bool ShowActivated { get => AssociatedObject.ShowActivated; set => AssociatedObject.ShowActivated = value; }

        public Rect RestoreBounds => AssociatedObject.RestoreBounds;

        public ResizeMode ResizeMode { get => AssociatedObject.ResizeMode; set => AssociatedObject.ResizeMode = value; }

        public WindowCollection OwnedWindows => AssociatedObject.OwnedWindows;

        public Window Owner { get => AssociatedObject.Owner; set => AssociatedObject.Owner = value; }

        public bool IsActive => AssociatedObject.IsActive;

        public bool Topmost { get => AssociatedObject.Topmost; set => AssociatedObject.Topmost = value; }

        public WindowStartupLocation WindowStartupLocation { get => AssociatedObject.WindowStartupLocation; set => AssociatedObject.WindowStartupLocation = value; }

        public WindowStyle WindowStyle { get => AssociatedObject.WindowStyle; set => AssociatedObject.WindowStyle = value; }

        public ImageSource Icon { get => AssociatedObject.Icon; set => AssociatedObject.Icon = value; }

        public double Left { get => AssociatedObject.Left; set => AssociatedObject.Left = value; }

        public double Top { get => AssociatedObject.Top; set => AssociatedObject.Top = value; }

        public nint Handle => AssociatedObject.Handle();

        public Window Window => AssociatedObject;

        public Rect MonitorRect => AssociatedObject.GetMonitorRect();

        public Rect WindowRect => AssociatedObject.GetWindowRect();

        /// <summary>
        /// A ModernChromeWindow keeps its own flag. For other windows, any mode except NoResize
        /// counts as resizable, so CanMinimize reads as true. Setting true always gives CanResize,
        /// so CanResizeWithGrip or CanMinimize becomes CanResize after a write of true.
        /// </summary>
        public bool CanResize {
            get {
                if (AssociatedObject is ModernChromeWindow window) {
                    return window.CanResize;
                }
                return AssociatedObject.ResizeMode != ResizeMode.NoResize;
            }
            set {
                if (AssociatedObject is ModernChromeWindow window) {
                    window.CanResize = value;
                    return;
                }
                AssociatedObject.ResizeMode = value ? ResizeMode.CanResize : ResizeMode.NoResize;
            }
        }

        public bool Activate() => AssociatedObject.Activate();

        /// <summary>
        /// Skipped when IsWindow is false, including when no window is associated.
        /// </summary>
        public void Close() {
            if (IsWindow) {
                AssociatedObject.Close();
            }
        }

        public void DragMove() => AssociatedObject.DragMove();

        public void Hide() {
            if (IsWindow) {
                AssociatedObject.Hide();
            }
        }

        /// <summary>
        /// Guarded by IsDisposed rather than IsWindow.
        /// </summary>
        public void Show() {
            if (!IsDisposed) {
                AssociatedObject.Show();
            }
        }

        /// <summary>
        /// Goes through the WindowState property above, so both methods follow the same path as a
        /// direct WindowState write.
        /// </summary>
        public void Maximize() => WindowState = WindowState.Maximized;

        public void Minimize() => WindowState = WindowState.Minimized;
        
        /// <summary>
        /// Uses the RestoreWindow extension rather than setting WindowState to Normal.
        /// </summary>
        public void Restore() => AssociatedObject.RestoreWindow();

        public void SetForeground() => AssociatedObject.SetForeground();

        public void SetActive() => AssociatedObject.SetActive();
    }
}
