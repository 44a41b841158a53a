/*
 * Moves logical focus to an element each time it becomes visible, driven by an attached boolean.
 * Setting it to true focuses the element at once if it is already visible and subscribes to
 * IsVisibleChanged. Setting it to false unsubscribes. Focus is given by writing FocusedElement on
 * the element's focus scope, not by calling Focus().
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class FocusHelper
{
    public static readonly DependencyProperty IsAutoFocusedProperty = DependencyProperty.RegisterAttached("IsAutoFocused", typeof(bool), typeof(FocusHelper), new PropertyMetadata(false, OnIsAutoFocusedChanged));

    public static bool GetIsAutoFocused(DependencyObject dp)
    {
        return (bool)dp.GetValue(IsAutoFocusedProperty);
    }

    public static void SetIsAutoFocused(DependencyObject dp, bool value)
    {
        dp.SetValue(IsAutoFocusedProperty, value);
    }

    private static void OnIsAutoFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not UIElement element)
        {
            return;
        }

        // Removing the old handler before adding a new one keeps a repeated true assignment from
        // stacking up visibility handlers.
        if ((bool)e.OldValue)
        {
            element.IsVisibleChanged -= OnIsVisibleChanged;
        }

        if ((bool)e.NewValue)
        {
            if (element.IsVisible)
            {
                SetFocus(element);
            }

            element.IsVisibleChanged += OnIsVisibleChanged;
        }
    }

    private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if ((bool)e.NewValue)
        {
            SetFocus(sender as UIElement);
        }
    }

    private static void SetFocus(UIElement? element)
    {
        if (element != null)
        {
            // Without an enclosing focus scope nothing happens; otherwise the element becomes the
            // scope's focused element.
            FocusManager.GetFocusScope(element)?.SetValue(FocusManager.FocusedElementProperty, element);
        }
    }
}
