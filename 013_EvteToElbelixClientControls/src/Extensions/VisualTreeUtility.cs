using System;
using System.Windows;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Walks the visual tree, falling back to the logical tree where an element has no visual parent.
    /// </summary>
    public static class VisualTreeUtility
    {
        /// <summary>
        /// The first element below root, depth first, whose Name is name; null when there is none.
        /// </summary>
        public static DependencyObject FindDescendantByName(this DependencyObject root, string name)
        {
            if (root == null)
            {
                return null;
            }
            int count = root is Visual || root is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(root) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                if (child is FrameworkElement element && element.Name == name)
                {
                    return child;
                }
                var found = FindDescendantByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The nearest parent of element that is a T; null when there is none.
        /// </summary>
        public static T FindAscendant<T>(this DependencyObject element) where T : DependencyObject
        {
            return element?.GetVisualOrLogicalParent()?.FindAncestorOrSelf<T>();
        }

        /// <summary>
        /// The element itself when it is a T, else its nearest parent that is one.
        /// </summary>
        public static T FindAncestorOrSelf<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var current = element; current != null; current = current.GetVisualOrLogicalParent())
            {
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static DependencyObject GetVisualOrLogicalParent(this DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(element);
                if (parent != null)
                {
                    return parent;
                }
            }
            return LogicalTreeHelper.GetParent(element);
        }

        /// <summary>
        /// Hit tests like VisualTreeHelper.HitTest, skipping elements that are not visible.
        /// </summary>
        public static void HitTestVisibleElements(Visual visual, Func<HitTestResult, HitTestResultBehavior> resultCallback, HitTestParameters parameters)
        {
            VisualTreeHelper.HitTest(
                visual,
                target => target is UIElement element && !element.IsVisible ? HitTestFilterBehavior.ContinueSkipSelfAndChildren : HitTestFilterBehavior.Continue,
                result => resultCallback(result),
                parameters);
        }
    }
}
