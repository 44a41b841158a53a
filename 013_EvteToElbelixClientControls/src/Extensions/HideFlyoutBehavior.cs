/*
 * Hides a ModernWpf Flyout when the Button the behavior is attached to is clicked. The Click
 * handler is added in OnAttached and removed in OnDetaching, so a detached button stops closing
 * the flyout.
 */
using Microsoft.Xaml.Behaviors;

using ModernWpf.Controls;
using ModernWpf.Controls.Primitives;

using System.Windows;
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class HideFlyoutBehavior : Behavior<Button>
{
    public static readonly DependencyProperty FlyoutProperty =
        DependencyProperty.Register(nameof(Flyout), typeof(Flyout), typeof(HideFlyoutBehavior), new PropertyMetadata(null));

    public Flyout Flyout
    {
        get { return GetValue(FlyoutProperty) as Flyout; }
        set { SetValue(FlyoutProperty, value); }
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        if (AssociatedObject is Button button)
        {
            button.Click += HideFlyout;
        }
    }

    protected override void OnDetaching()
    {
        if (AssociatedObject is Button button)
        {
            button.Click -= HideFlyout;
        }

        base.OnDetaching();
    }

    private void HideFlyout(object sender, RoutedEventArgs e)
    {
        // With no Flyout bound, a click does nothing here.
        Flyout?.Hide();
    }
}
