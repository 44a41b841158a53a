using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace EvteTo.Elbelix.Client.UI.Views
{
    /// <summary>
    /// Where an info bar is placed.
    /// </summary>
    public enum InfoBarLocation
    {
        /// <summary>
        /// Centered horizontally on the owner window, along its top edge.
        /// </summary>
        OwnerTopCenter,
    }

    public class InfoBarOptions
    {
        public InfoBarLocation Location { get; set; } = InfoBarLocation.OwnerTopCenter;

        /// <summary>
        /// Raised with the bar as sender when the bar itself is clicked.
        /// </summary>
        public EventHandler Click { get; set; }

        /// <summary>
        /// Raised with the bar as sender when the bar's close button is clicked.
        /// </summary>
        public EventHandler DismissClick { get; set; }
    }

    /// <summary>
    /// A small borderless window owned by another (possibly native) window that shows one line of
    /// text and a close button; it stays with its owner and never takes the focus.
    /// </summary>
    public class InfoBar : Window
    {
        private readonly InfoBarOptions options;

        private InfoBar(IntPtr owner, string content, InfoBarOptions options)
        {
            OwnerWnd = owner;
            this.options = options ?? new InfoBarOptions();

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Focusable = false;

            var text = new TextBlock
            {
                Text = content,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 560,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(12, 8, 8, 8),
            };

            var dismissButton = new Button
            {
                Content = "\u2715",
                Focusable = false,
                Padding = new Thickness(8, 2, 8, 2),
                Margin = new Thickness(0, 4, 4, 4),
                VerticalAlignment = VerticalAlignment.Center,
                BorderThickness = new Thickness(0),
                Background = Brushes.Transparent,
                Cursor = Cursors.Hand,
            };
            dismissButton.Click += (s, e) =>
            {
                e.Handled = true;
                this.options.DismissClick?.Invoke(this, EventArgs.Empty);
            };

            var panel = new DockPanel();
            DockPanel.SetDock(dismissButton, Dock.Right);
            panel.Children.Add(dismissButton);
            panel.Children.Add(text);

            var border = new Border
            {
                Child = panel,
                Background = SystemColors.InfoBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
                Cursor = Cursors.Hand,
            };
            text.SetResourceReference(TextBlock.ForegroundProperty, SystemColors.InfoTextBrushKey);
            // A click anywhere on the bar except the close button counts as a click on the bar.
            border.MouseLeftButtonUp += (s, e) =>
            {
                if (!e.Handled)
                {
                    this.options.Click?.Invoke(this, EventArgs.Empty);
                }
            };
            Content = border;

            new WindowInteropHelper(this).Owner = owner;
            SizeChanged += (s, e) => PlaceAtOwner();
        }

        /// <summary>
        /// The handle of the window the bar belongs to.
        /// </summary>
        public IntPtr OwnerWnd { get; }

        /// <summary>
        /// Shows content in a bar over the owner window and returns the bar; it stays until closed.
        /// </summary>
        public static InfoBar Show(IntPtr owner, string content, InfoBarOptions options)
        {
            var infoBar = new InfoBar(owner, content, options);
            infoBar.Show();
            return infoBar;
        }

        private void PlaceAtOwner()
        {
            var rect = new RECT();
            if (OwnerWnd == IntPtr.Zero || !PInvoke.GetWindowRect((HWND)OwnerWnd, ref rect))
            {
                return;
            }

            // The owner's rectangle is in device pixels; the bar is placed in device-independent units.
            var fromDevice = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice ?? Matrix.Identity;
            var topLeft = fromDevice.Transform(new Point(rect.left, rect.top));
            var bottomRight = fromDevice.Transform(new Point(rect.right, rect.bottom));

            switch (options.Location)
            {
                case InfoBarLocation.OwnerTopCenter:
                    Left = topLeft.X + (bottomRight.X - topLeft.X - ActualWidth) / 2;
                    Top = topLeft.Y;
                    break;
            }
        }
    }
}
