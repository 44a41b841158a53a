using ModernWpf.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Helper class for working with CommandBar instances in WPF controls.
    /// </summary>
    public class CommandBarHelper
    {
        // Register the 'CustomizeOverflowIcon' attached property, which allows
        // consumers to indicate whether they want to customize the overflow icon.
        public static readonly DependencyProperty CustomizeOverflowIconProperty =
        DependencyProperty.RegisterAttached("CustomizeOverflowIcon", typeof(bool), typeof(CommandBarHelper),
                new PropertyMetadata(false, new PropertyChangedCallback(CustomizeOverflowIconChanged)));

        // Register the 'CustomizedOverflowIconData' attached property, which allows
        // consumers to set a new geometry for the overflow icon.
        public static readonly DependencyProperty CustomizedOverflowIconDataProperty =
            DependencyProperty.RegisterAttached("CustomizedOverflowIconData", typeof(Geometry), typeof(CommandBarHelper),
                new PropertyMetadata(null, new PropertyChangedCallback(CustomizeOverflowIconDataChanged)));

        // Register the 'CustomizedForeground' attached property, which allows
        // consumers to set a new foreground color for the overflow icon.
        public static readonly DependencyProperty CustomizedForegroundProperty =
            DependencyProperty.RegisterAttached("CustomizedForeground", typeof(Brush), typeof(CommandBarHelper),
                new PropertyMetadata(null, new PropertyChangedCallback(CustomizeOverflowForegroundChanged)));

        // Define a struct to store the original overflow icon properties.
        private struct OverflowIconInfo
        {
            public Geometry Data;
            public Thickness Padding;
            public Brush Foreground;
            public double Height;
            public double Width;
        }

        // Store the original overflow icon properties in a static field.
        private static OverflowIconInfo originalOverflowIcon = new OverflowIconInfo();

        /// <summary>
        /// Get the value of the 'CustomizeOverflowIcon' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static bool GetCustomizeOverflowIcon(DependencyObject dp)
        {
            return (bool)dp.GetValue(CustomizeOverflowIconProperty);
        }
        
        /// <summary>
        /// Set the value of the 'CustomizeOverflowIcon' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        public static void SetCustomizeOverflowIcon(DependencyObject dp, bool value)
        {
            dp.SetValue(CustomizeOverflowIconProperty, value);
        }
        
        /// <summary>
        /// Get the value of the 'CustomizedOverflowIconData' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static Geometry GetCustomizedOverflowIconData(DependencyObject dp)
        {
            return (Geometry)dp.GetValue(CustomizedOverflowIconDataProperty);
        }

        /// <summary>
        /// Set the value of the 'CustomizedOverflowIconData' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        public static void SetCustomizedOverflowIconData(DependencyObject dp, Geometry value)
        {
            dp.SetValue(CustomizedOverflowIconDataProperty, value);
        }
        
        /// <summary>
        /// Get the value of the 'CustomizedForeground' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static Brush GetCustomizedForeground(DependencyObject dp)
        {
            return (Brush)dp.GetValue(CustomizedForegroundProperty);
        }
        
        /// <summary>
        /// Set the value of the 'CustomizedForeground' attached property.
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        public static void SetCustomizedForeground(DependencyObject dp, Brush value)
        {
            dp.SetValue(CustomizedForegroundProperty, value);
        }

        /// <summary>
        /// Update the overflow icon of the CommandBar based on the attached properties.
        /// </summary>
        /// <param name="commandBar"></param>
        private static void UpdateCommandBarOverflowIcon(CommandBar commandBar)
        {
            if (commandBar == null)
                return;

            // Locate the FontIconFallback used as the current overflow icon.
            if (VisualTreeUtility
                .FindDescendantByName(commandBar, "EllipsisIcon") is not FontIconFallback icon)
                return;

            // The Border ancestor is assumed to exist; its Padding is saved and later restored
            // alongside the icon.
            var border = VisualTreeUtility.FindAscendant<Border>(icon);

            // Store the original overflow icon properties if they are not already set.
            if (originalOverflowIcon.Data == null)
            {
                // The snapshot is static, so the first CommandBar processed supplies the defaults
                // that every CommandBar restores to. A null Data on the template icon leaves the
                // snapshot empty and it is retried on the next call.
                originalOverflowIcon.Data = icon.Data;
                originalOverflowIcon.Height = icon.Height;
                originalOverflowIcon.Width = icon.Width;
                originalOverflowIcon.Foreground = icon.Foreground;
                originalOverflowIcon.Padding = border.Padding;
            }

            // Without a captured original there is nothing to restore, so no customization is
            // applied either.
            if (originalOverflowIcon.Data == null)
                return;

            if (GetCustomizeOverflowIcon(commandBar)) // Customize the overflow icon if the attached property is set.
            {
                var geometry = GetCustomizedOverflowIconData(commandBar);
                if (geometry != null)
                {
                    // A custom geometry also forces a 20x20 size and a top/right padding of 12;
                    // the foreground is handled separately, so each property can be customized
                    // alone.
                    icon.Data = geometry;
                    icon.Height = 20;
                    icon.Width = 20;
                    border.Padding = new Thickness(0, 12, 12, 0);
                }
                // A null brush keeps whatever foreground the icon currently has rather than
                // resetting it.
                if (GetCustomizedForeground(commandBar) != null)
                    icon.Foreground = GetCustomizedForeground(commandBar);
            }
            else // Restore the original overflow icon properties.
            {
                // Restores the snapshot taken from the first CommandBar, not necessarily this
                // one's own template values.
                icon.Data = originalOverflowIcon.Data;
                icon.Height = originalOverflowIcon.Height;
                icon.Width = originalOverflowIcon.Width;
                icon.Foreground = originalOverflowIcon.Foreground;
                border.Padding = originalOverflowIcon.Padding;
            }
        }

        /// <summary>
        /// Callback method for the 'CustomizedOverflowIconData' attached property.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void CustomizeOverflowIconDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast result is used without a null check, so this property is only meant to be
            // set on a CommandBar.
            CommandBar commandBar = d as CommandBar;
            if (GetCustomizeOverflowIcon(commandBar))
            {
                // Deferred to Background priority so the template and its EllipsisIcon part exist
                // before the visual tree is searched.
                commandBar.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateCommandBarOverflowIcon(commandBar);
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }
        
        /// <summary>
        /// Callback method for the 'CustomizedForeground' attached property.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void CustomizeOverflowForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CommandBar commandBar = d as CommandBar;
            if (GetCustomizeOverflowIcon(commandBar))
            {
                commandBar.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateCommandBarOverflowIcon(commandBar);
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Callback method for the 'CustomizeOverflowIcon' attached property.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void CustomizeOverflowIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // With neither a geometry nor a brush set there is nothing to apply; turning the flag
            // off in that state also skips the restore.
            if (GetCustomizedOverflowIconData(d) == null && GetCustomizedForeground(d) == null)
                return;

            CommandBar commandBar = d as CommandBar;

            if (!commandBar.IsLoaded)
            {
                // This handler is never removed, so every Loaded event, including after
                // reparenting, re-applies the icon state.
                commandBar.Loaded += (o, a) =>
                {
                    commandBar.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        UpdateCommandBarOverflowIcon(commandBar);
                    }), System.Windows.Threading.DispatcherPriority.Background);
                };
            }
            else
            {
                // Even when loaded, the update waits for Background priority so pending template
                // and layout work finishes first.
                commandBar.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateCommandBarOverflowIcon(commandBar);
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }
    }
}
