/*
 * Opens a Hyperlink's target through the OpenUri extension when an attached boolean is true. The
 * handler passes the URI's absolute form and marks RequestNavigate handled, so other handlers and
 * any hosting navigation do not act on it.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;

using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class HyperlinkHelper
{
    public static readonly DependencyProperty LaunchByDefaultProperty = DependencyProperty.RegisterAttached("LaunchByDefault", typeof(bool), typeof(HyperlinkHelper), new PropertyMetadata(false, OnLaunchByDefaultChanged));

    public static bool GetLaunchByDefault(DependencyObject dp)
    {
        return (bool)dp.GetValue(LaunchByDefaultProperty);
    }

    public static void SetLaunchByDefault(DependencyObject dp, bool value)
    {
        dp.SetValue(LaunchByDefaultProperty, value);
    }

    private static void OnLaunchByDefaultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Hyperlink hyperlink)
        {
            return;
        }

        // Unsubscribing on the old true value keeps repeated assignments from attaching the
        // handler twice.
        if ((bool)e.OldValue)
        {
            hyperlink.RequestNavigate -= OnLaunchByDefault;
        }

        if ((bool)e.NewValue)
        {
            hyperlink.RequestNavigate += OnLaunchByDefault;
        }
    }

    private static void OnLaunchByDefault(object sender, RequestNavigateEventArgs e)
    {
        (sender as Hyperlink).NavigateUri.AbsoluteUri.OpenUri(true);
        // Marking the event handled stops it from routing further up the tree.
        e.Handled = true;
    }
}
