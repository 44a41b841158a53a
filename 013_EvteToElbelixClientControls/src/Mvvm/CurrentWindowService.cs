/*
 * Registers itself as ICurrentWindowService whenever the element's data context supplies a service
 * container. It then follows the element's Loaded and Unloaded events to keep CurrentWindow and
 * the wrapped WindowService set to the element's host window. On a context change detaching runs
 * before attaching, so only one pair of handlers stays subscribed.
 */
using System.Windows;
using EvteTo.Elbelix.Client.Controls.Extensions;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public class CurrentWindowService : FrameworkElementService, ICurrentWindowService
    {
        private WindowService windowService = new WindowService();
        public IWindowService WindowService => windowService;
        public Window? CurrentWindow { get; private set; }

        protected override void OnServiceAttached(IServiceContainer container)
        {
            container.Register<ICurrentWindowService>(this, null);
            AssociatedObject!.Loaded += OnLoaded;
            AssociatedObject.Unloaded += OnUnloaded;
            if (AssociatedObject.IsLoaded)
                OnLoaded(AssociatedObject, new RoutedEventArgs());
        }

        protected override void OnServiceDetaching(IServiceContainer container)
        {
            AssociatedObject!.Loaded -= OnLoaded;
            AssociatedObject.Unloaded -= OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // This runs again on every load, so an element that is unloaded and reloaded elsewhere
            // picks up its new window.
            CurrentWindow = AssociatedObject?.FindAncestorOrSelf<Window>();
            windowService.Attach(CurrentWindow);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            CurrentWindow = null;
            windowService.Detach();
        }
    }
}
