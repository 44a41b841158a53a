/*
 * Scales and centers child elements so that their combined logical rectangles fit the canvas. Each
 * child carries a Bounds rectangle in its own coordinate space. On every arrange pass the union of
 * those rectangles sets one uniform scale factor. Each child's position and size are then
 * rewritten from its Bounds, and a translation on the whole canvas centers the scaled group.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.Remote.Controls
{
    public class AutofitCanvas : Canvas
    {
        /// <summary>
        /// Attached rectangle read on every arrange; Left, Top, Width and Height of the child are
        /// derived from it, not set directly.
        /// </summary>
        public static readonly DependencyProperty BoundsProperty =
            DependencyProperty.RegisterAttached("Bounds", typeof(Rect), typeof(AutofitCanvas));

        public static Rect GetBounds(DependencyObject dp) => (Rect)dp.GetValue(BoundsProperty);

        public static void SetBounds(DependencyObject dp, Rect value) => dp.SetValue(BoundsProperty, value);

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var renderSize = base.ArrangeOverride(arrangeSize);

            // With no children there are no bounds to aggregate, so the base size is returned
            // unchanged.
            if (InternalChildren?.Count == 0)
            {
                return renderSize;
            }

            var minX = Children.OfType<UIElement>().Min(e => ((Rect)e.GetValue(BoundsProperty)).Left);
            var minY = Children.OfType<UIElement>().Min(e => ((Rect)e.GetValue(BoundsProperty)).Top);
            var maxX = Children.OfType<UIElement>().Max(e => ((Rect)e.GetValue(BoundsProperty)).Right);
            var maxY = Children.OfType<UIElement>().Max(e => ((Rect)e.GetValue(BoundsProperty)).Bottom);
            var spanX = maxX - minX;
            var spanY = maxY - minY;
            // The smaller of the two ratios keeps both axes inside the canvas, and 0.9 leaves a
            // margin. For example, a 1000x500 canvas and bounds spanning 2000x1000 give min(0.5,
            // 0.5) * 0.9 = 0.45.
            var factor = Math.Min(renderSize.Width / spanX, renderSize.Height / spanY) * 0.9;
            var transform = new TransformGroup();
            // Moves the scaled group's center to the canvas center. With the numbers above and
            // bounds 0..2000 by 0..1000, the offsets are 500 - 2000*0.45*0.5 = 50 and 250 -
            // 1000*0.45*0.5 = 25.
            transform.Children.Add(new TranslateTransform(renderSize.Width * 0.5 - (maxX + minX) * factor * 0.5,
                renderSize.Height * 0.5 - (maxY + minY) * factor * 0.5));
            RenderTransform = transform;

            foreach (var e in Children.OfType<UIElement>())
            {
                var bounds = (Rect)e.GetValue(BoundsProperty);
                // Positions and sizes are only scaled here, and the shared translation above
                // shifts them all together.
                e.SetValue(Canvas.LeftProperty, bounds.Left * factor);
                e.SetValue(Canvas.TopProperty, bounds.Top * factor);
                e.SetValue(FrameworkElement.WidthProperty, bounds.Width * factor);
                e.SetValue(FrameworkElement.HeightProperty, bounds.Height * factor);
            }

            return renderSize;
        }
    }
}
