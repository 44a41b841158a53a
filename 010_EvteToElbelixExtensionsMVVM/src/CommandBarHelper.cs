/*
 * Replaces the overflow icon of a ModernWpf CommandBar with a caller-given geometry, brush or
 * both, and puts the original look back when switched off. Each change of CustomizeOverflowIcon
 * schedules work on the dispatcher. That work finds the template part named EllipsisIcon and its
 * enclosing Border. When the switch turns on, it first records their original data, size,
 * foreground and padding, then applies either the custom values or the recorded ones.
 * CustomizedOverflowIconData and CustomizedForeground are read only when the switch changes, so
 * they must be set before it flips.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    /// <summary>
    ///     Helper for CommandBar customize overflow icon style.
    /// </summary>
    public class CommandBarHelper
    {
        /// <summary>
        /// These five fields hold the original look recorded when the switch goes from false to
        /// true. Being static, they are shared by every CommandBar, so each new customization
        /// overwrites them, and any bar switched off is restored to the look of the last bar
        /// customized.
        /// </summary>
        private static Geometry originalOverflowIconData;

        private static Thickness originalOverflowIconBorderThickness;

        private static Brush originalOverflowIconForeground;

        private static double originalOverflowIconHeight;

        private static double originalOverflowIconWidth;

        /// <summary>
        /// Defaults to false, so the first time it is set to true the change arrives with OldValue
        /// false and the original look is recorded.
        /// </summary>
        public static readonly DependencyProperty CustomizeOverflowIconProperty =
            DependencyProperty.RegisterAttached("CustomizeOverflowIcon",
                                                typeof(bool),
                                                typeof(CommandBarHelper),
                                                new PropertyMetadata(false, CustomizeOverflowIconChanged));

        public static readonly DependencyProperty CustomizedOverflowIconDataProperty =
            DependencyProperty.RegisterAttached("CustomizedOverflowIconData",
                                                typeof(Geometry),
                                                typeof(CommandBarHelper),
                                                new PropertyMetadata(null));

        public static readonly DependencyProperty CustomizedForegroundProperty =
            DependencyProperty.RegisterAttached("CustomizedForeground",
                                                typeof(Brush),
                                                typeof(CommandBarHelper),
                                                new PropertyMetadata(null));

        public static bool GetCustomizeOverflowIcon(DependencyObject dp)
        {
            return (bool)dp.GetValue(CustomizeOverflowIconProperty);
        }

        public static void SetCustomizeOverflowIcon(DependencyObject dp, bool value)
        {
            dp.SetValue(CustomizeOverflowIconProperty, value);
        }

        public static Geometry GetCustomizedOverflowIconData(DependencyObject dp)
        {
            return (Geometry)dp.GetValue(CustomizedOverflowIconDataProperty);
        }

        public static void SetCustomizedOverflowIconData(DependencyObject dp, Geometry value)
        {
            dp.SetValue(CustomizedOverflowIconDataProperty, value);
        }

        public static Brush GetCustomizedForeground(DependencyObject dp)
        {
            return (Brush)dp.GetValue(CustomizedForegroundProperty);
        }

        public static void SetCustomizedForeground(DependencyObject dp, Brush value)
        {
            dp.SetValue(CustomizedForegroundProperty, value);
        }

        private static void CustomizeOverflowIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // With neither custom value set, the change is ignored entirely, including a switch
            // back to false. Restoring the original icon therefore needs at least one custom value
            // still set.
            if (GetCustomizedOverflowIconData(d) == null && GetCustomizedForeground(d) == null)
            {
                return;
            }

            // For a target that is not a CommandBar this is null, and nothing is scheduled.
            var commandBar = d as CommandBar;
            // Background priority runs the lookup after pending higher-priority work. A property
            // set from XAML can change before the control's template exists, and the named part is
            // only found inside the template.
            commandBar?.Dispatcher.BeginInvoke(new System.Action(() =>
                                                   {
                                                       var originalIcon =
                                                           commandBar?.FindDescendantByName("EllipsisIcon") as
                                                               FontIconFallback;
                                                       var border =
                                                           originalIcon?
                                                               .FindAscendant<System.Windows.Controls.Border>();

                                                       // If the template part is missing or is not a
                                                       // FontIconFallback, the change is dropped without
                                                       // effect.
                                                       if (originalIcon == null)
                                                       {
                                                           return;
                                                       }

                                                       // WPF raises the change callback only when the value
                                                       // actually differs. So OldValue false here means
                                                       // NewValue is true, and the look is recorded before
                                                       // it is replaced. For example, false to true records
                                                       // then applies, and true to false restores.
                                                       if (e.OldValue is false)
                                                       {
                                                           originalOverflowIconData = originalIcon.Data;
                                                           originalOverflowIconHeight = originalIcon.Height;
                                                           originalOverflowIconWidth = originalIcon.Width;
                                                           originalOverflowIconForeground = originalIcon.Foreground;
                                                           originalOverflowIconBorderThickness = border.Padding;
                                                       }

                                                       if (e.NewValue is true)
                                                       {
                                                           var icon = GetCustomizedOverflowIconData(d);
                                                           if (icon != null)
                                                           {
                                                               originalIcon.Data = icon;
                                                               // The fixed 20 by 20 size and the padding of 0 left,
                                                               // 12 top, 12 right, 0 bottom apply only when a
                                                               // custom geometry is given. A foreground-only
                                                               // customization keeps the original size and padding.
                                                               originalIcon.Height = 20;
                                                               originalIcon.Width = 20;
                                                               border.Padding = new Thickness(0, 12, 12, 0);
                                                           }

                                                           if (GetCustomizedForeground(d) != null)
                                                           {
                                                               originalIcon.Foreground = GetCustomizedForeground(d);
                                                           }
                                                       }
                                                       else
                                                       {
                                                           // Restores from the shared static snapshot rather
                                                           // than from values kept for this particular bar.
                                                           originalIcon.Data = originalOverflowIconData;
                                                           originalIcon.Height = originalOverflowIconHeight;
                                                           originalIcon.Width = originalOverflowIconWidth;
                                                           originalIcon.Foreground = originalOverflowIconForeground;
                                                           border.Padding = originalOverflowIconBorderThickness;
                                                       }
                                                   }), System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
