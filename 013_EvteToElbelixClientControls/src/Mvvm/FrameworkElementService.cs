/*
 * Exposes a framework element's state, size and events through IFrameworkElementService, so a view
 * model can read and change them without touching the view. The non-generic form registers itself
 * under that interface when a container appears. The generic base forwards every member to
 * AssociatedObject, so values are read from and written to the element live and are never cached.
 */
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public class FrameworkElementService : FrameworkElementService<FrameworkElement>
    {
        protected override void OnServiceAttached(IServiceContainer container)
        {
            container.Register<IFrameworkElementService>(this, null);
        }
    }

    public abstract class FrameworkElementService<T> : ServiceBase<T>, IFrameworkElementService where T : FrameworkElement
    {
        /// <summary>
        /// These two return false rather than throwing when no element is attached. Every other
        /// member needs an attached element.
        /// </summary>
        public bool IsLoaded => AssociatedObject?.IsLoaded is true;
        public bool IsVisible => AssociatedObject?.IsVisible is true;

        public bool IsEnabled
        {
            get => AssociatedObject!.IsEnabled;
            set => AssociatedObject!.IsEnabled = value;
        }

        public Visibility Visibility
        {
            get => AssociatedObject!.Visibility;
            set => AssociatedObject!.Visibility = value;
        }

        /// <summary>
        /// Width and Height are the requested sizes and are NaN under auto sizing. ActualWidth and
        /// ActualHeight give the rendered size.
        /// </summary>
        public double Width
        {
            get => AssociatedObject!.Width;
            set => AssociatedObject!.Width = value;
        }

        public double Height
        {
            get => AssociatedObject!.Height;
            set => AssociatedObject!.Height = value;
        }

        public double ActualWidth => AssociatedObject!.ActualWidth;
        public double ActualHeight => AssociatedObject!.ActualHeight;

        public double MinWidth
        {
            get => AssociatedObject!.MinWidth;
            set => AssociatedObject!.MinWidth = value;
        }

        public double MinHeight
        {
            get => AssociatedObject!.MinHeight;
            set => AssociatedObject!.MinHeight = value;
        }

        /// <summary>
        /// Handlers are added directly to the element, so remove them while the same element is
        /// still attached.
        /// </summary>
        public event RoutedEventHandler Loaded
        {
            add => AssociatedObject!.Loaded += value;
            remove => AssociatedObject!.Loaded -= value;
        }

        public event SizeChangedEventHandler SizeChanged
        {
            add => AssociatedObject!.SizeChanged += value;
            remove => AssociatedObject!.SizeChanged -= value;
        }
    }
}
