// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ModernWpf.Controls.Primitives;

namespace ModernWpf.Controls
{
    /// <summary>A flyout that shows its Content in a FlyoutPresenter.</summary>
    [ContentProperty(nameof(Content))]
    public class Flyout : FlyoutBase
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(UIElement), typeof(Flyout), new PropertyMetadata(null, OnContentChanged));

        private FlyoutPresenter presenter;

        public UIElement Content
        {
            get => (UIElement)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        protected override Control CreatePresenter()
        {
            presenter = new FlyoutPresenter { Content = Content };
            return presenter;
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var flyout = (Flyout)d;
            if (flyout.presenter != null)
            {
                flyout.presenter.Content = e.NewValue;
            }
        }
    }

    /// <summary>The box a flyout's content is shown in: a bordered, optionally rounded and shadowed panel.</summary>
    public class FlyoutPresenter : ContentControl
    {
        private const string ChromeName = "Chrome";

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            nameof(CornerRadius), typeof(CornerRadius), typeof(FlyoutPresenter), new PropertyMetadata(new CornerRadius(4)));

        public static readonly DependencyProperty IsDefaultShadowEnabledProperty = DependencyProperty.Register(
            nameof(IsDefaultShadowEnabled), typeof(bool), typeof(FlyoutPresenter), new PropertyMetadata(true, OnIsDefaultShadowEnabledChanged));

        // Declared after CornerRadiusProperty, which it binds to (static fields initialise in order).
        private static readonly ControlTemplate DefaultTemplate = Templates.Create(typeof(FlyoutPresenter),
            Templates.Chrome(ChromeName)
                .Bind(Border.CornerRadiusProperty, CornerRadiusProperty)
                .Add(Templates.Presenter()));

        private Border chrome;

        static FlyoutPresenter()
        {
            // Its own style key, so no theme style of a WPF base class (with its own template) applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(typeof(FlyoutPresenter)));
            BackgroundProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(SystemColors.WindowBrush));
            BorderBrushProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(SystemColors.ActiveBorderBrush));
            BorderThicknessProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(new Thickness(1)));
            PaddingProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(new Thickness(12)));
            FocusableProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(false));
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(FlyoutPresenter), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
        }

        public FlyoutPresenter()
        {
            Templates.ApplyDefault(this, DefaultTemplate);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsDefaultShadowEnabled
        {
            get => (bool)GetValue(IsDefaultShadowEnabledProperty);
            set => SetValue(IsDefaultShadowEnabledProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            chrome = GetTemplateChild(ChromeName) as Border;
            UpdateShadow();
        }

        private static void OnIsDefaultShadowEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlyoutPresenter)d).UpdateShadow();
        }

        /// <summary>The shadow needs a little margin so the popup does not clip it.</summary>
        private void UpdateShadow()
        {
            if (chrome == null)
            {
                return;
            }

            if (IsDefaultShadowEnabled)
            {
                chrome.Margin = new Thickness(0, 0, 8, 8);
                chrome.Effect = new DropShadowEffect { BlurRadius = 8, ShadowDepth = 2, Opacity = 0.3, Color = Colors.Black };
            }
            else
            {
                chrome.Margin = new Thickness(0);
                chrome.Effect = null;
            }
        }
    }

    /// <summary>
    /// Shows its Content with a drop-down mark. Clicking the content (or Enter, Space) runs its
    /// Command; clicking the mark (or F4), or the content when there is no Command, opens its
    /// Flyout below it.
    /// </summary>
    public class SplitButton : ContentControl
    {
        private const string MarkName = "SecondaryButton";

        private static readonly ControlTemplate DefaultTemplate = Templates.Create(typeof(SplitButton),
            Templates.Chrome().Add(
                Templates.Element<DockPanel>().Add(
                    Templates.Element<TextBlock>(MarkName)
                        .Set(TextBlock.TextProperty, "\u25BE")
                        .Set(FrameworkElement.MarginProperty, new Thickness(8, 0, 0, 0))
                        .Set(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center)
                        .Set(DockPanel.DockProperty, Dock.Right),
                    Templates.Presenter())));

        public static readonly DependencyProperty FlyoutProperty = DependencyProperty.Register(
            nameof(Flyout), typeof(FlyoutBase), typeof(SplitButton), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(SplitButton), new PropertyMetadata(null));

        static SplitButton()
        {
            // Its own style key, so no theme style of a WPF base class (with its own template) applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
            BackgroundProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(SystemColors.ControlBrush));
            BorderBrushProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(SystemColors.ActiveBorderBrush));
            BorderThicknessProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(new Thickness(1)));
            PaddingProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(new Thickness(8, 4, 8, 4)));
        }

        public SplitButton()
        {
            Templates.ApplyDefault(this, DefaultTemplate);
        }

        private bool isPressed;

        public FlyoutBase Flyout
        {
            get => (FlyoutBase)GetValue(FlyoutProperty);
            set => SetValue(FlyoutProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            isPressed = true;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            isPressed = false;
        }

        /// <summary>
        /// Opens only when the press also started here, so the click that light-dismisses an open
        /// flyout does not reopen it on release.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var wasPressed = isPressed;
            isPressed = false;
            if (!e.Handled && wasPressed && IsEnabled)
            {
                e.Handled = true;
                Invoke(e.OriginalSource == GetTemplateChild(MarkName));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.Key == Key.Enter || e.Key == Key.Space || e.Key == Key.F4))
            {
                e.Handled = true;
                Invoke(e.Key == Key.F4);
            }
        }

        private void Invoke(bool onMark)
        {
            if (!onMark && Command != null)
            {
                if (Command.CanExecute(null))
                {
                    Command.Execute(null);
                }
                return;
            }
            Flyout?.ShowAt(this);
        }
    }
}
