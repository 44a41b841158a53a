// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using ModernWpf.Automation.Peers;
using ModernWpf.Media.Animation;

namespace ModernWpf.Controls
{
    public enum ContentDialogButton
    {
        None,
        Primary,
        Secondary,
        Close
    }

    public enum ContentDialogResult
    {
        None,
        Primary,
        Secondary
    }

    public sealed class ContentDialogOpenedEventArgs : EventArgs
    {
    }

    /// <summary>Raised before the dialog closes. Setting Cancel keeps it open, except when Hide() closes it.</summary>
    public sealed class ContentDialogClosingEventArgs : EventArgs
    {
        internal ContentDialogClosingEventArgs(ContentDialogResult result)
        {
            Result = result;
        }

        public ContentDialogResult Result { get; }

        public bool Cancel { get; set; }
    }

    public sealed class ContentDialogClosedEventArgs : EventArgs
    {
        internal ContentDialogClosedEventArgs(ContentDialogResult result)
        {
            Result = result;
        }

        public ContentDialogResult Result { get; }
    }

    /// <summary>
    /// A dialog with up to three buttons (primary, secondary, close) under its content.
    /// ShowAsync hosts it in a small modal window centred on the active window of the application;
    /// if the caller has already placed the dialog in a visual tree (for instance on an adorner
    /// layer), it is shown where it is. The task completes when a button is pressed (Primary,
    /// Secondary, or None for the close button), when Escape or the window's close box is used
    /// (None), or when Hide() is called (None).
    /// </summary>
    public class ContentDialog : ContentControl
    {
        private const string LayoutRootName = "LayoutRoot";
        private const string PrimaryButtonName = "PrimaryButton";
        private const string SecondaryButtonName = "SecondaryButton";
        private const string CloseButtonName = "CloseButton";

        private static readonly ControlTemplate DefaultTemplate = BuildTemplate();

        public static readonly DependencyProperty PrimaryButtonTextProperty = DependencyProperty.Register(
            nameof(PrimaryButtonText), typeof(string), typeof(ContentDialog), new PropertyMetadata(null, OnButtonPropertyChanged));

        public static readonly DependencyProperty SecondaryButtonTextProperty = DependencyProperty.Register(
            nameof(SecondaryButtonText), typeof(string), typeof(ContentDialog), new PropertyMetadata(null, OnButtonPropertyChanged));

        public static readonly DependencyProperty CloseButtonTextProperty = DependencyProperty.Register(
            nameof(CloseButtonText), typeof(string), typeof(ContentDialog), new PropertyMetadata(null, OnButtonPropertyChanged));

        public static readonly DependencyProperty PrimaryButtonCommandProperty = DependencyProperty.Register(
            nameof(PrimaryButtonCommand), typeof(ICommand), typeof(ContentDialog));

        public static readonly DependencyProperty SecondaryButtonCommandProperty = DependencyProperty.Register(
            nameof(SecondaryButtonCommand), typeof(ICommand), typeof(ContentDialog));

        public static readonly DependencyProperty CloseButtonCommandProperty = DependencyProperty.Register(
            nameof(CloseButtonCommand), typeof(ICommand), typeof(ContentDialog));

        public static readonly DependencyProperty DefaultButtonProperty = DependencyProperty.Register(
            nameof(DefaultButton), typeof(ContentDialogButton), typeof(ContentDialog),
            new PropertyMetadata(ContentDialogButton.None, OnButtonPropertyChanged));

        private Button primaryButton;
        private Button secondaryButton;
        private Button closeButton;

        private TaskCompletionSource<ContentDialogResult> pending;
        private Window host;
        private bool closingHostFromCode;

        static ContentDialog()
        {
            // Its own style key, so no theme style of a WPF base class (with its own template) applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentDialog), new FrameworkPropertyMetadata(typeof(ContentDialog)));
            // These are fixed system brushes with a plain one-unit border and 24-unit padding; the
            // ModernWpf control takes its colours from its theme resources, so in this stub the
            // dialog does not follow a light or dark theme.
            BackgroundProperty.OverrideMetadata(typeof(ContentDialog), new FrameworkPropertyMetadata(SystemColors.WindowBrush));
            BorderBrushProperty.OverrideMetadata(typeof(ContentDialog), new FrameworkPropertyMetadata(SystemColors.ActiveBorderBrush));
            BorderThicknessProperty.OverrideMetadata(typeof(ContentDialog), new FrameworkPropertyMetadata(new Thickness(1)));
            PaddingProperty.OverrideMetadata(typeof(ContentDialog), new FrameworkPropertyMetadata(new Thickness(24)));
            FocusableProperty.OverrideMetadata(typeof(ContentDialog), new FrameworkPropertyMetadata(false));
        }

        public ContentDialog()
        {
            Templates.ApplyDefault(this, DefaultTemplate);
        }

        public event TypedEventHandler<ContentDialog, ContentDialogOpenedEventArgs> Opened;

        public event TypedEventHandler<ContentDialog, ContentDialogClosingEventArgs> Closing;

        public event TypedEventHandler<ContentDialog, ContentDialogClosedEventArgs> Closed;

        public string PrimaryButtonText
        {
            get => (string)GetValue(PrimaryButtonTextProperty);
            set => SetValue(PrimaryButtonTextProperty, value);
        }

        public string SecondaryButtonText
        {
            get => (string)GetValue(SecondaryButtonTextProperty);
            set => SetValue(SecondaryButtonTextProperty, value);
        }

        public string CloseButtonText
        {
            get => (string)GetValue(CloseButtonTextProperty);
            set => SetValue(CloseButtonTextProperty, value);
        }

        /// <summary>Runs when the primary button is clicked, before the dialog closes.</summary>
        public ICommand PrimaryButtonCommand
        {
            get => (ICommand)GetValue(PrimaryButtonCommandProperty);
            set => SetValue(PrimaryButtonCommandProperty, value);
        }

        public ICommand SecondaryButtonCommand
        {
            get => (ICommand)GetValue(SecondaryButtonCommandProperty);
            set => SetValue(SecondaryButtonCommandProperty, value);
        }

        public ICommand CloseButtonCommand
        {
            get => (ICommand)GetValue(CloseButtonCommandProperty);
            set => SetValue(CloseButtonCommandProperty, value);
        }

        public ContentDialogButton DefaultButton
        {
            get => (ContentDialogButton)GetValue(DefaultButtonProperty);
            set => SetValue(DefaultButtonProperty, value);
        }

        /// <summary>
        /// Shows the dialog and completes with the button that closed it. Calling it again while the
        /// dialog is open returns the same task.
        /// </summary>
        public Task<ContentDialogResult> ShowAsync()
        {
            VerifyAccess();
            if (pending != null)
            {
                return pending.Task;
            }

            var completion = new TaskCompletionSource<ContentDialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending = completion;

            if (Parent != null || VisualTreeHelper.GetParent(this) != null)
            {
                ShowInPlace();
            }
            else
            {
                ShowInWindow(completion);
            }

            return completion.Task;
        }

        /// <summary>Closes the dialog with the result None. A Closing handler cannot cancel this.</summary>
        public void Hide()
        {
            if (pending == null)
            {
                return;
            }

            Closing?.Invoke(this, new ContentDialogClosingEventArgs(ContentDialogResult.None));
            Complete(ContentDialogResult.None, closeHost: true);
        }

        public override void OnApplyTemplate()
        {
            if (primaryButton != null) primaryButton.Click -= OnPrimaryButtonClick;
            if (secondaryButton != null) secondaryButton.Click -= OnSecondaryButtonClick;
            if (closeButton != null) closeButton.Click -= OnCloseButtonClick;

            base.OnApplyTemplate();

            primaryButton = GetTemplateChild(PrimaryButtonName) as Button;
            secondaryButton = GetTemplateChild(SecondaryButtonName) as Button;
            closeButton = GetTemplateChild(CloseButtonName) as Button;

            if (primaryButton != null) primaryButton.Click += OnPrimaryButtonClick;
            if (secondaryButton != null) secondaryButton.Click += OnSecondaryButtonClick;
            if (closeButton != null) closeButton.Click += OnCloseButtonClick;

            UpdateButtons();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Escape && pending != null)
            {
                e.Handled = true;
                TryClose(ContentDialogResult.None);
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer() => new ContentDialogAutomationPeer(this);

        private static ControlTemplate BuildTemplate()
        {
            FrameworkElementFactory DialogButton(string name) => Templates.Element<Button>(name)
                .Set(FrameworkElement.MinWidthProperty, 80.0)
                .Set(FrameworkElement.MarginProperty, new Thickness(8, 0, 0, 0))
                .Set(Control.PaddingProperty, new Thickness(12, 4, 12, 4))
                .Set(UIElement.VisibilityProperty, Visibility.Collapsed);

            var buttons = Templates.Element<StackPanel>()
                .Set(StackPanel.OrientationProperty, Orientation.Horizontal)
                .Set(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right)
                .Set(FrameworkElement.MarginProperty, new Thickness(0, 24, 0, 0))
                .Set(DockPanel.DockProperty, Dock.Bottom)
                .Add(DialogButton(PrimaryButtonName), DialogButton(SecondaryButtonName), DialogButton(CloseButtonName));

            var box = Templates.Chrome()
                .Set(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center)
                .Set(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center)
                .Set(FrameworkElement.MinWidthProperty, 320.0)
                .Add(Templates.Element<DockPanel>().Add(buttons, Templates.Presenter()));

            return Templates.Create(typeof(ContentDialog), Templates.Element<Grid>(LayoutRootName).Add(box));
        }

        private static void OnButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContentDialog)d).UpdateButtons();
        }

        private void UpdateButtons()
        {
            UpdateButton(primaryButton, PrimaryButtonText, ContentDialogButton.Primary);
            UpdateButton(secondaryButton, SecondaryButtonText, ContentDialogButton.Secondary);
            UpdateButton(closeButton, CloseButtonText, ContentDialogButton.Close);
        }

        private void UpdateButton(Button button, string text, ContentDialogButton kind)
        {
            if (button == null)
            {
                return;
            }

            button.Content = text;
            button.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
            button.IsDefault = DefaultButton == kind;
        }

        private void OnPrimaryButtonClick(object sender, RoutedEventArgs e) => Click(PrimaryButtonCommand, ContentDialogResult.Primary);

        private void OnSecondaryButtonClick(object sender, RoutedEventArgs e) => Click(SecondaryButtonCommand, ContentDialogResult.Secondary);

        private void OnCloseButtonClick(object sender, RoutedEventArgs e) => Click(CloseButtonCommand, ContentDialogResult.None);

        private void Click(ICommand command, ContentDialogResult result)
        {
            if (command?.CanExecute(null) == true)
            {
                command.Execute(null);
            }
            TryClose(result);
        }

        /// <summary>A user-initiated close: a Closing handler may cancel it.</summary>
        private void TryClose(ContentDialogResult result)
        {
            if (pending == null)
            {
                return;
            }

            var args = new ContentDialogClosingEventArgs(result);
            Closing?.Invoke(this, args);
            if (!args.Cancel)
            {
                Complete(result, closeHost: true);
            }
        }

        private void Complete(ContentDialogResult result, bool closeHost)
        {
            var completion = pending;
            if (completion == null)
            {
                return;
            }
            pending = null;

            var window = host;
            host = null;
            if (window != null)
            {
                if (closeHost && window.IsVisible)
                {
                    closingHostFromCode = true;
                    try
                    {
                        window.Close();
                    }
                    finally
                    {
                        closingHostFromCode = false;
                    }
                }
                if (!window.IsVisible)
                {
                    // Frees the dialog so it can be shown again; a host still closing lets go in Closed.
                    window.Content = null;
                }
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }

            Closed?.Invoke(this, new ContentDialogClosedEventArgs(result));
            completion.TrySetResult(result);
        }

        private void ShowInPlace()
        {
            Visibility = Visibility.Visible;
            FadeInTransition.Begin(this);
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (pending != null)
                {
                    FocusDefaultButton();
                    Opened?.Invoke(this, new ContentDialogOpenedEventArgs());
                }
            }));
        }

        /// <summary>
        /// This stub hosts the dialog in a separate modal Window that it creates, owns to the
        /// active window and titles from it; the ModernWpf ContentDialog is instead laid over its
        /// owner window's own content, so this stub gives an extra top-level window, a taskbar
        /// entry when there is no owner, and its own window chrome.
        /// </summary>
        private void ShowInWindow(TaskCompletionSource<ContentDialogResult> completion)
        {
            var owner = FindOwner();
            Visibility = Visibility.Visible;
            var window = new Window
            {
                Content = this,
                Title = owner?.Title ?? Application.Current?.MainWindow?.Title ?? string.Empty,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = owner == null,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = owner,
            };
            window.Loaded += (_, _) =>
            {
                if (pending == completion)
                {
                    FocusDefaultButton();
                    Opened?.Invoke(this, new ContentDialogOpenedEventArgs());
                }
            };
            window.Closing += OnHostClosing;
            window.Closed += (_, _) =>
            {
                if (pending == completion)
                {
                    Complete(ContentDialogResult.None, closeHost: false);
                }
                window.Content = null;
            };
            host = window;

            // ShowDialog runs its own message loop, so it is started from the dispatcher queue and
            // ShowAsync can return its task straight away.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (host != window)
                {
                    // Hidden before it was shown.
                    window.Content = null;
                    return;
                }

                try
                {
                    window.ShowDialog();
                }
                catch (Exception ex)
                {
                    if (pending == completion)
                    {
                        pending = null;
                        host = null;
                        window.Content = null;
                        completion.TrySetException(ex);
                    }
                }
            }));
        }

        /// <summary>The window's own close box or Alt+F4 closes the dialog with None, unless a Closing handler cancels.</summary>
        private void OnHostClosing(object sender, CancelEventArgs e)
        {
            if (closingHostFromCode || pending == null)
            {
                return;
            }

            var args = new ContentDialogClosingEventArgs(ContentDialogResult.None);
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }

            Complete(ContentDialogResult.None, closeHost: false);
        }

        private void FocusDefaultButton()
        {
            var button = DefaultButton switch
            {
                ContentDialogButton.Primary => primaryButton,
                ContentDialogButton.Secondary => secondaryButton,
                ContentDialogButton.Close => closeButton,
                _ => null,
            };

            if (button != null && button.IsVisible)
            {
                button.Focus();
            }
            else
            {
                MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }

        /// <summary>The application's active window, or else its main window, if it is shown.</summary>
        private Window FindOwner()
        {
            var app = Application.Current;
            if (app == null || app.Dispatcher != Dispatcher)
            {
                return null;
            }

            var candidate = app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
            if (candidate == null || !candidate.IsVisible || new WindowInteropHelper(candidate).Handle == IntPtr.Zero)
            {
                return null;
            }
            return candidate;
        }
    }
}
