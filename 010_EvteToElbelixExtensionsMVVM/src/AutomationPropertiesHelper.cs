/*
 * Attached property LiveRegion holds any object and defaults to null. When its value changes on an
 * element, the change callback passes that element to UIElementExtensions.OnLiveRegionChanged.
 * Targets that are not UIElement are ignored.
 */
using System.Windows;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class AutomationPropertiesHelper
    {
        public static readonly DependencyProperty LiveRegionProperty =
            DependencyProperty.RegisterAttached(
                "LiveRegion",
                typeof(object),
                typeof(AutomationPropertiesHelper),
                new PropertyMetadata(null, OnLiveRegionChanged)
            );

        public static object GetLiveRegion(DependencyObject dp)
        {
            return dp.GetValue(LiveRegionProperty);
        }

        public static void SetLiveRegion(DependencyObject dp, object value)
        {
            dp.SetValue(LiveRegionProperty, value);
        }

        private static void OnLiveRegionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            // A ContentElement or other non-UIElement target returns here without error, so the
            // attached value is stored but has no effect.
            if (!(d is UIElement))
            {
                return;
            }

            UIElementExtensions.OnLiveRegionChanged(element);
        }
    }
}
