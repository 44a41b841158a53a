using System.Windows;
using System.Windows.Input;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Helper class for working with <see cref="ContentDialog"/> instances in WPF controls.
    /// </summary>
    public class ContentDialogHelper
    {
        /// <summary>
        /// Registers the 'CloseCommand' attached property for binding a command to a <see cref="ContentDialog"/> instance.
        /// </summary>
        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.RegisterAttached("CloseCommand", typeof(ICommand), typeof(ContentDialogHelper),
                new PropertyMetadata(null, new PropertyChangedCallback(OnCloseCommandChanged)));

        /// <summary>
        /// Gets the value of the 'CloseCommand' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static ICommand GetCloseCommand(DependencyObject dp)
        {
            return (ICommand)dp.GetValue(CloseCommandProperty);
        }
        
        /// <summary>
        /// Sets the value of the 'CloseCommand' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        public static void SetCloseCommand(DependencyObject dp, ICommand value)
        {
            dp.SetValue(CloseCommandProperty, value);
        }
        
        /// <summary>
        /// Callback method for the 'CloseCommand' attached property.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnCloseCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentDialog dialog))
                return;

            // A single Closed handler is kept per dialog; it runs the command currently set.
            dialog.Closed -= OnDialogClosed;
            if (e.NewValue is ICommand)
            {
                dialog.Closed += OnDialogClosed;
            }
        }

        private static void OnDialogClosed(ContentDialog sender, ContentDialogClosedEventArgs args)
        {
            // The dialog itself is passed as the command parameter; CanExecute is not
            // consulted.
            GetCloseCommand(sender)?.Execute(sender);
        }
    }
}
