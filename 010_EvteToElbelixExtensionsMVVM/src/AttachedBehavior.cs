/*
 * Lets XAML attach any IAttachableBehavior to an element through the Behavior attached property.
 * When the value changes, the outgoing behavior is detached from the element and then the incoming
 * one is attached to it, while in design mode nothing runs.
 */
using System.ComponentModel;
using System.Windows;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class AttachedBehavior : DependencyObject
    {
        public static readonly DependencyProperty BehaviorProperty =
            DependencyProperty.RegisterAttached("Behavior", typeof(IAttachableBehavior), typeof(AttachedBehavior),
                new FrameworkPropertyMetadata(null, OnBehaviorChanged));

        public static object GetBehavior(DependencyObject obj)
        {
            return obj.GetValue(BehaviorProperty);
        }

        public static void SetBehavior(DependencyObject obj, object value)
        {
            obj.SetValue(BehaviorProperty, value);
        }

        public static void OnBehaviorChanged(
            DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The design-mode check keeps attach and detach logic out of the designer. A null
            // sender also skips both calls.
            if (sender == null ||
                DesignerProperties.GetIsInDesignMode(sender))
            {
                return;
            }

            (e.OldValue as IAttachableBehavior)?.OnDetach(sender);
            (e.NewValue as IAttachableBehavior)?.OnAttach(sender);
        }
    }
}
