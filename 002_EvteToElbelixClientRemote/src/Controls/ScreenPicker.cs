/*
 * Provides a templated control with no behavior of its own. It only exposes properties for its
 * template to bind: a source collection of screens, a list for the selection, a selection mode and
 * a command. The static constructor points the default style key at this type, so the look comes
 * entirely from a theme style.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.Remote.Controls
{
    public class ScreenPicker : Control
    {
        /// <summary>
        /// This property is untyped, so any enumerable can serve as the source.
        /// </summary>
        public static readonly DependencyProperty ScreensSourceProperty =
            DependencyProperty.Register("ScreensSource", typeof(IEnumerable), typeof(ScreenPicker), new FrameworkPropertyMetadata(default(IEnumerable)));

        /// <summary>
        /// The default value is null, so a list must be supplied before anything can record a
        /// selection.
        /// </summary>
        public static readonly DependencyProperty SelectedScreensProperty =
            DependencyProperty.Register(nameof(SelectedScreens), typeof(IList), typeof(ScreenPicker), new FrameworkPropertyMetadata(default(IList)));

        /// <summary>
        /// When left unset, only one screen can be selected.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode),
                                        typeof(SelectionMode),
                                        typeof(ScreenPicker),
                                        new FrameworkPropertyMetadata(SelectionMode.Single));

        public static readonly DependencyProperty SelectionCommandProperty =
            DependencyProperty.Register(nameof(SelectionCommand),
                                        typeof(ICommand),
                                        typeof(ScreenPicker),
                                        new FrameworkPropertyMetadata(default(ICommand)));

        static ScreenPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenPicker), new FrameworkPropertyMetadata(typeof(ScreenPicker)));
        }

        /// <summary>
        /// These static accessors work on any DependencyObject, although the property is registered
        /// as an ordinary dependency property.
        /// </summary>
        public static IEnumerable GetScreensSource(DependencyObject d) => (IEnumerable)d.GetValue(ScreensSourceProperty);

        public static void SetScreensSource(DependencyObject d, IEnumerable value) => d.SetValue(ScreensSourceProperty, value);

        public static ICommand GetSelectionCommand(DependencyObject d) => (ICommand)d.GetValue(SelectionCommandProperty);

        public static void SetSelectionCommand(DependencyObject d, ICommand value) => d.SetValue(SelectionCommandProperty, value);

        /// <summary>
        /// The instance property routes through the static accessors, so both paths read and write
        /// the same value.
        /// </summary>
        public ICommand SelectionCommand { get => GetSelectionCommand(this); set => SetSelectionCommand(this, value); }

        public IEnumerable ScreensSource
        {
            get => (IEnumerable)GetValue(ScreensSourceProperty);
            set => SetValue(ScreensSourceProperty, value);
        }

        public IList SelectedScreens
        {
            get => (IList)GetValue(SelectedScreensProperty);
            set => SetValue(SelectedScreensProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }
    }
}
