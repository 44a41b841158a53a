// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace ModernWpf.Controls.Primitives
{
    public enum FlyoutShowMode
    {
        Standard,
        Transient
    }

    /// <summary>
    /// Base of the flyouts. ShowAt opens the presenter made by CreatePresenter (made once and kept)
    /// in a light-dismiss Popup below the target; the Popup takes the target's DataContext. A click
    /// outside, Escape or Hide() closes it.
    /// </summary>
    public abstract class FlyoutBase : DependencyObject
    {
        public static readonly DependencyProperty ShowModeProperty = DependencyProperty.Register(
            nameof(ShowMode), typeof(FlyoutShowMode), typeof(FlyoutBase), new PropertyMetadata(FlyoutShowMode.Standard));

        private Popup popup;
        private Control presenter;

        public event EventHandler<object> Opening;

        public event EventHandler<object> Closed;

        /// <summary>Raised once the popup is open; CommandBarFlyoutCommandBar relays it as its Opened event.</summary>
        internal event EventHandler PopupOpened;

        public FlyoutShowMode ShowMode
        {
            get => (FlyoutShowMode)GetValue(ShowModeProperty);
            set => SetValue(ShowModeProperty, value);
        }

        public void ShowAt(FrameworkElement placementTarget)
        {
            if (placementTarget == null)
            {
                throw new ArgumentNullException(nameof(placementTarget));
            }

            if (popup != null && popup.IsOpen)
            {
                if (popup.PlacementTarget == placementTarget)
                {
                    return;
                }
                Hide();
            }

            Opening?.Invoke(this, null);

            if (presenter == null)
            {
                presenter = CreatePresenter();
                presenter.PreviewKeyDown += OnPresenterPreviewKeyDown;
            }

            if (popup == null)
            {
                popup = new Popup
                {
                    StaysOpen = false,
                    AllowsTransparency = true,
                    Placement = PlacementMode.Bottom,
                    Child = presenter,
                };
                popup.Closed += (_, _) => Closed?.Invoke(this, null);
            }

            popup.PlacementTarget = placementTarget;
            popup.SetBinding(FrameworkElement.DataContextProperty,
                new Binding(nameof(FrameworkElement.DataContext)) { Source = placementTarget });
            popup.IsOpen = true;

            presenter.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                if (popup.IsOpen && !presenter.IsKeyboardFocusWithin)
                {
                    presenter.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }
            }));

            PopupOpened?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (popup != null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }
        }

        /// <summary>Makes the element that the popup shows. Called once, on the first ShowAt.</summary>
        protected abstract Control CreatePresenter();

        private void OnPresenterPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Hide();
            }
        }
    }
}
