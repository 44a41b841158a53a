/*
 * Shows two independent pieces of UI, overlay content and adorner content, either in one windowed
 * border or in per-screen borders on a canvas. The canvas is used when the Screens property holds
 * any monitors. The template must supply the WindowedRoot and FullscreenRoot parts;
 * OnApplyTemplate picks them up and then lays out both pieces. SetContent and SetAdorner store
 * content and re-run the matching layout. A change of Screens after loading rebuilds the
 * per-screen borders and re-places both pieces. The panel becomes visible when either piece is
 * present and collapses, with a delay, when both are gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Remote.Controls
{

    /// <summary>
    /// Looked up by these names in OnApplyTemplate; a missing or differently typed part yields
    /// null.
    /// </summary>
    [TemplatePart(Name = "WindowedRoot", Type = typeof(Border))]
    [TemplatePart(Name = "FullscreenRoot", Type = typeof(Canvas))]
    public class ScreenPanel : Control
    {
        /// <summary>
        /// Every change is routed to OnScreensChanged, which switches between windowed and
        /// fullscreen containers.
        /// </summary>
        public static readonly DependencyProperty ScreensProperty =
            DependencyProperty.Register("Screens",
                                        typeof(IEnumerable<IMonitor>),
                                        typeof(ScreenPanel),
                                        new FrameworkPropertyMetadata(default(IEnumerable<IMonitor>),
                                                                      (d, e) => ((ScreenPanel)d).OnScreensChanged(e)));

        static ScreenPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenPanel), new FrameworkPropertyMetadata(typeof(ScreenPanel)));
        }

        private UIElement OverlayContent { get; set; }

        private UIElement AdornerContent { get; set; }

        private ContentAdorner Adorner { get; set; }

        private Border WindowedRoot { get; set; }

        private Canvas FullscreenRoot { get; set; }

        public IEnumerable<IMonitor> Screens
        {
            get => (IEnumerable<IMonitor>)GetValue(ScreensProperty);
            set => SetValue(ScreensProperty, value);
        }

        private void OnScreensChanged(DependencyPropertyChangedEventArgs e)
        {
            // Before loading, layout happens in OnApplyTemplate instead. Rebuilding first empties
            // all borders so that the content elements can be placed into the new container.
            if (IsLoaded)
            {
                InitializeLayout();
                LayoutOverlay();
                LayoutAdorner();
            }
        }

        /// <summary>
        /// Null and an empty sequence both mean windowed mode.
        /// </summary>
        private bool IsFullscreen => Screens?.Any() == true;

        private bool ShouldBeVisible => AdornerContent != null || OverlayContent != null;

        private Border GetContentContainer()
        {
            if (IsFullscreen)
            {
                // In fullscreen the first border is used. It belongs to the monitor with the
                // lowest Index because InitializeLayout adds borders in that order. If no borders
                // exist yet the result is null and callers skip placement.
                return FullscreenRoot.Children.Count > 0 ? (Border)FullscreenRoot.Children[0] : null;
            }

            return WindowedRoot;
        }

        private void BeginLayout()
        {
            // Containers are rebuilt only on the hidden-to-visible transition. While the panel is
            // already visible, the existing borders are reused.
            if (ShouldBeVisible && !IsVisible)
            {
                InitializeLayout();
                Visibility = Visibility.Visible;
            }
        }

        private void EndLayout()
        {
            if (!ShouldBeVisible && IsVisible)
            {
                // Collapsing is queued on the dispatcher rather than done at once, and the check
                // inside runs again when the queued action executes.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Discard if the window is already closed or content was set again meanwhile.
                    if (IsLoaded && !ShouldBeVisible)
                    {
                        Visibility = Visibility.Collapsed;
                    }
                }));
            }
        }

        private void LayoutOverlay()
        {
            BeginLayout();
            var container = GetContentContainer();
            if (container != null)
            {
                if (OverlayContent != null)
                {
                    if (IsFullscreen)
                    {
                        // The overlay is sized by the first monitor's Scale relative to this
                        // element's DPI scale. For example, Scale 1.5 at DpiScaleX 1.25 gives a
                        // factor of 1.2.
                        var scale = Screens.First().Scale;
                        var dpi =  VisualTreeHelper.GetDpi(this);
                        OverlayContent.SetValue(FrameworkElement.LayoutTransformProperty,
                          new ScaleTransform(scale / dpi.DpiScaleX, scale / dpi.DpiScaleY, container.Width / 2, container.Height / 2));
                    }
                    else
                    {

                        // Windowed mode shows the content at its natural size.
                        OverlayContent.ClearValue(FrameworkElement.LayoutTransformProperty);
                    }

                    // Assigning Child to this border moves the content into the current container.
                    container.Child = OverlayContent;
                }
                else
                {
                    container.Child = null;
                }
            }
            EndLayout();
        }

        private void LayoutAdorner()
        {
            BeginLayout();
            var container = GetContentContainer();
            if (container != null)
            {
                // The layer is looked up above the current container, so it follows container
                // changes.
                var layer = AdornerLayer.GetAdornerLayer(container);
                if (AdornerContent != null)
                {
                    if (IsFullscreen)
                    {
                        var scale = Screens.First().Scale;
                        var dpi =  VisualTreeHelper.GetDpi(this);
                        AdornerContent.SetValue(FrameworkElement.LayoutTransformProperty,
                          new ScaleTransform(scale / dpi.DpiScaleX, scale / dpi.DpiScaleY, container.Width / 2, container.Height / 2));
                    }
                    else
                    {
                        AdornerContent.ClearValue(FrameworkElement.LayoutTransformProperty);
                    }

                    if (Adorner != null && Adorner.AdornedElement != container)
                    {
                        // After a change of screens the old adorner leaves its layer and frees the
                        // content for a new one on the current container.
                        (VisualTreeHelper.GetParent(Adorner) as AdornerLayer)?.Remove(Adorner);
                        Adorner.Child = null;
                        Adorner = null;
                    }

                    if (Adorner == null)
                    {
                        // One adorner is reused per container; later calls only swap its child
                        // instead of adding another to the layer.
                        Adorner = new ContentAdorner(container, AdornerContent);
                        layer.Add(Adorner);
                    }
                    else
                    {
                        Adorner.Child = AdornerContent;
                    }
                }
                else if (Adorner != null)
                {
                    // Removing the content drops the adorner entirely. The next SetAdorner call
                    // then creates a new adorner.
                    layer.Remove(Adorner);
                    Adorner = null;
                }
            }
            EndLayout();
        }

        /// <summary>
        /// Empties the windowed border and every fullscreen border so that previously hosted
        /// content is detached. It then recreates one border per monitor when in fullscreen mode.
        /// </summary>
        private void InitializeLayout()
        {
            if (WindowedRoot != null)
            {
                WindowedRoot.Child = null;
            }

            if (FullscreenRoot != null)
            {
                foreach (var screen in FullscreenRoot.Children)
                {
                    ((Border)screen).Child = null;
                }
                FullscreenRoot.Children.Clear();

                if (IsFullscreen)
                {
                    var dpi = VisualTreeHelper.GetDpi(this);
                    // Bounds for the whole monitor set are converted once, so that each border can
                    // be offset from its top-left corner.
                    var screensBounds = DpiAwareness.DeviceToLogicalUnits(Screens.GetBounds(), dpi);
                    // Ordering by Index fixes which border comes first and so which monitor hosts
                    // the content.
                    foreach (var screen in Screens.OrderBy(s => s.Index))
                    {
                        var screenBounds = DpiAwareness.DeviceToLogicalUnits(screen.Bounds, dpi);
                        var screenBorder = new Border { Width = screenBounds.Width, Height = screenBounds.Height };
                        // Offsets are relative to the set's origin. At a DPI scale of 1, monitors
                        // at device X -1920 and 0 with a set left edge of -1920 land at 0 and
                        // 1920.
                        screenBorder.SetValue(Canvas.LeftProperty, screenBounds.Left - screensBounds.Left);
                        screenBorder.SetValue(Canvas.TopProperty, screenBounds.Top - screensBounds.Top);
                        FullscreenRoot.Children.Add(screenBorder);
                    }
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            WindowedRoot = GetTemplateChild("WindowedRoot") as Border;
            FullscreenRoot = GetTemplateChild("FullscreenRoot") as Canvas;

            // Re-places any content that was set before the template, now that the parts are
            // known.
            LayoutOverlay();
            LayoutAdorner();
        }

        /// <summary>
        /// Passing null removes the adorner. Otherwise the given element is shown over the current
        /// container.
        /// </summary>
        public void SetAdorner(UIElement adorner)
        {
            AdornerContent = adorner;
            LayoutAdorner();
        }

        /// <summary>
        /// Passing null empties the container. Otherwise the element becomes the container's child.
        /// </summary>
        public void SetContent(UIElement content)
        {
            OverlayContent = content;
            LayoutOverlay();
        }

        /// <summary>
        /// Works like the standalone adorner but sizes itself from the adorned element's rendered
        /// size rather than from the space offered by the layer.
        /// </summary>
        private class ContentAdorner : Adorner
        {
            private UIElement child;

            public ContentAdorner(UIElement adornedElement, UIElement child)
                : base(adornedElement)
            {
                Child = child ?? throw new ArgumentNullException(nameof(child));
            }

            public UIElement Child
            {
                get => child;
                set
                {
                    if (child != value)
                    {
                        if (child != null)
                        {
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

                throw new ArgumentOutOfRangeException(nameof(index));
            }

            protected override Size MeasureOverride(Size availableSize)
            {
                // Measures the child against the adorned border's rendered size and reports that
                // size, ignoring availableSize.
                var renderSize = AdornedElement.RenderSize;
                Child?.Measure(renderSize);
                return renderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                var renderSize = base.ArrangeOverride(finalSize);
                // The child is arranged from the origin over the size returned by the base
                // arrange.
                Child?.Arrange(new Rect(new Point(), renderSize));
                return renderSize;
            }
        }
    }
}
