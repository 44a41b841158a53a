/*
 * Lets a Button open another element's ContextMenu below itself when clicked. The owner and its
 * ContextMenu are watched from attach to detach: the button is collapsed while the owner or its
 * menu is missing. On each click the menu is read from the owner again, so a menu swapped in later
 * is still the one shown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class ContextMenuButtonBehavior : Behavior<Button>
    {
        public static readonly DependencyProperty ContextMenuOwnerProperty =
            DependencyProperty.Register(nameof(ContextMenuOwner), typeof(FrameworkElement),
                                        typeof(ContextMenuButtonBehavior), new PropertyMetadata(null, OnContextMenuOwnerChanged));

        private static readonly DependencyPropertyDescriptor ContextMenuDescriptor =
            DependencyPropertyDescriptor.FromProperty(FrameworkElement.ContextMenuProperty, typeof(FrameworkElement));

        private Button button;

        private FrameworkElement hookedOwner;

        private static void OnContextMenuOwnerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (ContextMenuButtonBehavior)d;
            if (behavior.AssociatedObject != null && behavior.button != null)
            {
                behavior.HookOwner(e.NewValue as FrameworkElement);
                behavior.UpdateVisibility();
            }
        }

        private void HookOwner(FrameworkElement owner)
        {
            if (hookedOwner != null)
            {
                ContextMenuDescriptor.RemoveValueChanged(hookedOwner, OnOwnerContextMenuChanged);
            }
            hookedOwner = owner;
            if (hookedOwner != null)
            {
                ContextMenuDescriptor.AddValueChanged(hookedOwner, OnOwnerContextMenuChanged);
            }
        }

        private void OnOwnerContextMenuChanged(object sender, System.EventArgs e) => UpdateVisibility();

        private void UpdateVisibility()
        {
            if (button != null)
            {
                button.Visibility = ContextMenuOwner?.ContextMenu == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public FrameworkElement ContextMenuOwner
        {
            get => GetValue(ContextMenuOwnerProperty) as FrameworkElement;
            set => SetValue(ContextMenuOwnerProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            button = AssociatedObject;

            if (button != null)
            {
                // An owner or menu that arrives after attach brings the button back.
                HookOwner(ContextMenuOwner);
                UpdateVisibility();
                button.Click += OpenContextMenu;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (button != null)
            {
                // The Click handler and the owner watch are both removed here.
                button.Click -= OpenContextMenu;
                HookOwner(null);
            }
        }

        private void OpenContextMenu(object sender, RoutedEventArgs e)
        {
            var contextMenu = ContextMenuOwner?.ContextMenu;
            if (contextMenu != null)
            {
                // Setting the button as placement target positions the menu relative to the button
                // rather than to the owner.
                contextMenu.PlacementTarget = button;
                contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                contextMenu.IsOpen = true;
            }
        }
    }
}
