/*
 * Adds an OpeningCommand attached property to ModernWpf's CommandBarFlyout. Setting a command
 * subscribes a handler to the flyout's Opening event that executes the command. The handler is
 * kept in a private attached property on the same flyout, so replacing or clearing the command can
 * unsubscribe it. Targets that are not a CommandBarFlyout are ignored.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class CommandBarFlyoutHelper
    {
        public static readonly DependencyProperty OpeningCommandProperty =
            DependencyProperty.RegisterAttached("OpeningCommand",
                                                typeof(ICommand),
                                                typeof(CommandBarFlyoutHelper),
                                                new PropertyMetadata(null, OnOpeningCommandChanged));

        /// <summary>
        /// Per-flyout slot for the current handler. Without it the lambda could not be removed from
        /// Opening later, and a replaced command would keep firing alongside the new one.
        /// </summary>
        private static readonly DependencyProperty OpeningHandlerProperty =
            DependencyProperty.RegisterAttached("OpeningHandler",
                                                typeof(EventHandler<object>),
                                                typeof(CommandBarFlyoutHelper),
                                                new PropertyMetadata(null));

        private static void OnOpeningCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is CommandBarFlyout commandBarFlyout))
            {
                return;
            }

            // Removal happens only when a command was set before and a handler was stored for this
            // flyout.
            if (e.OldValue is ICommand &&
                commandBarFlyout.GetValue(OpeningHandlerProperty) is EventHandler<object> oldHandler)
            {
                commandBarFlyout.Opening -= oldHandler;
                commandBarFlyout.ClearValue(OpeningHandlerProperty);
            }

            if (e.NewValue is ICommand newValue)
            {
                // The command parameter is the flyout itself, not the event arguments, and
                // CanExecute is not consulted before Execute.
                EventHandler<object> newHandler = (s, args) => newValue.Execute(d);
                commandBarFlyout.Opening += newHandler;
                commandBarFlyout.SetValue(OpeningHandlerProperty, newHandler);
            }
        }

        public static ICommand GetOpeningCommand(DependencyObject dp)
        {
            return (ICommand)dp.GetValue(OpeningCommandProperty);
        }

        public static void SetOpeningCommand(DependencyObject dp, ICommand value)
        {
            dp.SetValue(OpeningCommandProperty, value);
        }
    }
}
