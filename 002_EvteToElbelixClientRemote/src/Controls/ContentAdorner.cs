/*
 * Holds one element in an adorner layer over another element and sizes it to whatever space the
 * layer offers. The Child setter keeps the visual tree in step: it detaches the old element before
 * it attaches the new one. Layout then measures the child with the available size and arranges it
 * across the full final size.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.Remote.Controls
{
    /// <summary>
    /// Content to display in an adorner layer.
    /// </summary>
    public class ContentAdorner : Adorner
    {
        private UIElement child;

        public ContentAdorner(UIElement adornedElement, UIElement childElement)
            : base(adornedElement)
        {
            // A null child is rejected only here; the setter itself accepts null and then leaves
            // the adorner empty.
            Child = childElement ?? throw new ArgumentNullException("childElement");
        }

        /// <summary>
        /// Gets the child content to display.
        /// </summary>
        public UIElement Child
        {
            get { return child; }
            set
            {
                // Assigning the same element again does nothing, so it is never added twice as a
                // visual child.
                if (child != value)
                {
                    if (child != null)
                    {
                        // The previous element is removed first so that at most one visual child
                        // exists and it can be parented elsewhere.
                        RemoveVisualChild(child);
                    }
                    child = value;
                    if (child != null)
                    {
                        AddVisualChild(child);
                    }
                }
            }
        }


        protected override int VisualChildrenCount => child != null ? 1 : 0;

        protected override Visual GetVisualChild(int index)
        {
            if (index == 0 && child != null)
            {
                return child;
            }

            throw new ArgumentOutOfRangeException("index");
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            child?.Measure(availableSize);
            // The adorner claims all of the available size, whatever the child wanted.
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The child fills the adorner's whole area from its top-left corner.
            child?.Arrange(new Rect(new Point(), finalSize));
            return finalSize;
        }
    }
}
