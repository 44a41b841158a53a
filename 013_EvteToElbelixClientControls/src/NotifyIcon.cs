using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using EvteTo.Elbelix.Client.Controls.Extensions;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

namespace EvteTo.Elbelix.Client.Controls
{
    /// <summary>
    /// An icon of the application in the taskbar notification area, shown while the element is
    /// Visible. It uses the executable's icon; a right click opens its ContextMenu, ShowBalloonTip
    /// shows the system's balloon, and ShowCustomBalloonTip shows BalloonContent in BalloonTemplate
    /// above the notification area for a while. Messages for the icon arrive through a NotifyIconSink window.
    /// </summary>
    public class NotifyIcon : FrameworkElement, IDisposable
    {
        private const int CallbackMessage = 0x0400 + 1; // WM_USER + 1
        private const int WM_RBUTTONUP = 0x0205;
        private const uint NIIF_USER = 0x4;

        public static readonly DependencyProperty BalloonContentProperty = DependencyProperty.Register(
            nameof(BalloonContent), typeof(object), typeof(NotifyIcon), new PropertyMetadata(null));

        public static readonly DependencyProperty BalloonTemplateProperty = DependencyProperty.Register(
            nameof(BalloonTemplate), typeof(DataTemplate), typeof(NotifyIcon), new PropertyMetadata(null));

        private NotifyIconSink sink;
        private DestroyIconSafeHandle largeIcon;
        private DestroyIconSafeHandle smallIcon;
        private bool added;
        private bool disposed;
        private Popup balloon;
        private DispatcherTimer balloonTimer;

        public NotifyIcon()
        {
            // Not part of any visual tree, so it is never loaded: the icon is added once the
            // constructors and initializers have run.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(UpdateIcon));
        }

        public object BalloonContent
        {
            get => GetValue(BalloonContentProperty);
            set => SetValue(BalloonContentProperty, value);
        }

        public DataTemplate BalloonTemplate
        {
            get => (DataTemplate)GetValue(BalloonTemplateProperty);
            set => SetValue(BalloonTemplateProperty, value);
        }

        /// <summary>
        /// Shows BalloonContent above the notification area and closes it after timeout milliseconds.
        /// </summary>
        public void ShowCustomBalloonTip(int timeout)
        {
            var workArea = SystemParameters.WorkArea;
            balloon ??= new Popup
            {
                Placement = PlacementMode.AbsolutePoint,
                AllowsTransparency = true,
                StaysOpen = true,
            };
            balloon.Child = new Border
            {
                Background = SystemColors.InfoBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(12),
                MaxWidth = 360,
                Child = new ContentPresenter { Content = BalloonContent, ContentTemplate = BalloonTemplate },
            };
            // The popup keeps itself on screen, so the bottom right corner of the work area puts
            // it right above the notification area.
            balloon.HorizontalOffset = workArea.Right;
            balloon.VerticalOffset = workArea.Bottom;
            balloon.IsOpen = true;

            balloonTimer?.Stop();
            balloonTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout) };
            balloonTimer.Tick += (_, _) =>
            {
                balloonTimer.Stop();
                balloon.IsOpen = false;
            };
            balloonTimer.Start();
        }

        /// <summary>
        /// Shows the system's balloon of the icon with title and message, for about timeout
        /// milliseconds (the system decides); icon, when given, stands beside the title. Nothing is
        /// shown while the icon is not in the notification area.
        /// </summary>
        public unsafe void ShowBalloonTip(int timeout, string title, string message, HICON? icon)
        {
            if (!added)
            {
                return;
            }
            var data = CreateData();
            data.uFlags = NOTIFY_ICON_DATA_FLAGS.NIF_INFO;
            data.Anonymous.uTimeout = (uint)timeout;
            data.dwInfoFlags = icon.HasValue ? NIIF_USER : 0;
            data.hBalloonIcon = icon ?? default;
            // The fixed buffers end with a terminating zero, so longer texts are cut.
            (title ?? string.Empty).AsSpan(0, Math.Min(title?.Length ?? 0, 63)).CopyTo(new Span<char>(data.szInfoTitle, 64));
            (message ?? string.Empty).AsSpan(0, Math.Min(message?.Length ?? 0, 255)).CopyTo(new Span<char>(data.szInfo, 256));
            PInvoke.Shell_NotifyIcon(NOTIFY_ICON_MESSAGE.NIM_MODIFY, in data);
        }

        /// <summary>
        /// Called by the sink for each message of its window.
        /// </summary>
        internal void WndProc(HwndSource source, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != CallbackMessage)
            {
                return;
            }
            if ((lParam.ToInt64() & 0xFFFF) == WM_RBUTTONUP && ContextMenu != null)
            {
                // The menu closes when the user clicks elsewhere only if its window is in front.
                PInvoke.SetForegroundWindow(new HWND(source.Handle));
                ContextMenu.Placement = PlacementMode.MousePoint;
                ContextMenu.IsOpen = true;
            }
            handled = true;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
            {
                UpdateIcon();
            }
        }

        private void UpdateIcon()
        {
            if (disposed || !Dispatcher.CheckAccess())
            {
                return;
            }
            if (Visibility != Visibility.Visible)
            {
                if (added)
                {
                    var data = CreateData();
                    PInvoke.Shell_NotifyIcon(NOTIFY_ICON_MESSAGE.NIM_DELETE, in data);
                    added = false;
                }
                return;
            }
            if (Application.Current?.MainWindow == null)
            {
                return;
            }
            sink ??= new NotifyIconSink(this);
            if (smallIcon == null)
            {
                IconUtils.GetDefaultIconHandles(out largeIcon, out smallIcon);
            }
            var iconData = CreateData();
            iconData.uFlags = NOTIFY_ICON_DATA_FLAGS.NIF_MESSAGE | NOTIFY_ICON_DATA_FLAGS.NIF_ICON;
            iconData.uCallbackMessage = CallbackMessage;
            iconData.hIcon = new HICON(smallIcon.DangerousGetHandle());
            added = PInvoke.Shell_NotifyIcon(added ? NOTIFY_ICON_MESSAGE.NIM_MODIFY : NOTIFY_ICON_MESSAGE.NIM_ADD, in iconData) || added;
        }

        private NOTIFYICONDATAW CreateData() => new NOTIFYICONDATAW
        {
            cbSize = (uint)Marshal.SizeOf<NOTIFYICONDATAW>(),
            hWnd = new HWND(sink?.Handle ?? IntPtr.Zero),
            uID = 1,
        };

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            Visibility = Visibility.Collapsed;
            // Set before the sink is disposed, because the sink disposes this icon again.
            disposed = true;
            balloonTimer?.Stop();
            if (balloon != null)
            {
                balloon.IsOpen = false;
            }
            sink?.Dispose();
            sink = null;
            largeIcon?.Dispose();
            smallIcon?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
