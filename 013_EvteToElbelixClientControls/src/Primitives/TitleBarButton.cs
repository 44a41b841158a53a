/*
 * Glyph button for the window frame with two extra flags, IsNCMouseOver and IsNCPressed, which
 * TitleBarButtonTracker sets from non-client mouse messages. It also has an active flag and
 * brushes for the inactive state. Its INonClientArea hit test ignores the point and returns
 * whatever HitTestResult holds, so a button reports the same code anywhere on its area.
 */
using System.Windows;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.Controls.Primitives
{
    internal class TitleBarButton : GlyphButton, INonClientArea
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(TitleBarButton), new PropertyMetadata(false));
        /// <summary>
        /// There is no default value, so both inactive brushes stay null until a style or a caller
        /// sets them.
        /// </summary>
        public static readonly DependencyProperty InactiveBackgroundProperty = DependencyProperty.Register(nameof(InactiveBackground), typeof(Brush), typeof(TitleBarButton), null);
        public static readonly DependencyProperty InactiveForegroundProperty = DependencyProperty.Register(nameof(InactiveForeground), typeof(Brush), typeof(TitleBarButton), null);
        /// <summary>
        /// Any int may be set here, and HitTest hands it back unchanged for every point.
        /// </summary>
        public static readonly DependencyProperty HitTestResultProperty = DependencyProperty.Register(nameof(HitTestResult), typeof(int), typeof(TitleBarButton), new FrameworkPropertyMetadata(1 /*HTCLIENT*/));
        public static readonly DependencyProperty IsNCMouseOverProperty = DependencyProperty.Register(nameof(IsNCMouseOver), typeof(bool), typeof(TitleBarButton), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsNCPressedProperty = DependencyProperty.Register(nameof(IsNCPressed), typeof(bool), typeof(TitleBarButton), new FrameworkPropertyMetadata(false));

        static TitleBarButton()
        {
            // Makes the control look for a default style keyed on TitleBarButton instead of the
            // style it would inherit from GlyphButton.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TitleBarButton), new FrameworkPropertyMetadata(typeof(TitleBarButton)));
        }
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
        public Brush InactiveBackground
        {
            get => (Brush)GetValue(InactiveBackgroundProperty);
            set => SetValue(InactiveBackgroundProperty, value);
        }
        public Brush InactiveForeground
        {
            get => (Brush)GetValue(InactiveForegroundProperty);
            set => SetValue(InactiveForegroundProperty, value);
        }
        public int HitTestResult
        {
            get => (int)GetValue(HitTestResultProperty);
            set => SetValue(HitTestResultProperty, value);
        }
        public bool IsNCMouseOver
        {
            get => (bool)GetValue(IsNCMouseOverProperty);
            set => SetValue(IsNCMouseOverProperty, value);
        }
        public bool IsNCPressed
        {
            get => (bool)GetValue(IsNCPressedProperty);
            set => SetValue(IsNCPressedProperty, value);
        }

        /// <summary>
        /// The point is not used: with the default, a call at any position returns 1.
        /// </summary>
        public int HitTest(Point point)
        {
            return HitTestResult;
        }
    }
}
