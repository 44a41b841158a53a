/*
 * Lets a Button open another element's ContextMenu below itself when clicked. The owner is checked
 * once, when the behavior attaches: if the owner or its menu is missing then, the button is
 * collapsed and no click handler is added. On each click the menu is read from the owner again, so
 * a menu swapped in later is still the one shown.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class ContextMenuButtonBehavior : Behavior<Button>
    {
        public static readonly DependencyProperty ContextMenuOwnerProperty =
            DependencyProperty.Register(nameof(ContextMenuOwner), typeof(FrameworkElement),
                                        typeof(ContextMenuButtonBehavior), new PropertyMetadata(null));

        private Button button;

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
                // An owner or menu that arrives after attach does not bring the button back, since
                // this check never runs again.
                if (ContextMenuOwner?.ContextMenu == null)
                {
                    button.Visibility = Visibility.Collapsed;
                    return;
                }

                button.Click += OpenContextMenu;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (button != null)
            {
                // If the button was collapsed at attach, no handler was added, and removing one
                // that was never added has no effect.
                button.Click -= OpenContextMenu;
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
