using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// A behavior for the button which displays the context menu. For instance if
    /// there are no selected items then this button will become collapsed.
    /// </summary>
    public class ContextMenuButtonBehavior : Behavior<Button>
    {
        public static readonly DependencyProperty ContextMenuOwnerProperty =
            DependencyProperty.Register("ContextMenuOwner", typeof(FrameworkElement), typeof(ContextMenuButtonBehavior), new PropertyMetadata(null));

        public FrameworkElement ContextMenuOwner
        {
            get { return GetValue(ContextMenuOwnerProperty) as FrameworkElement; }
            set { SetValue(ContextMenuOwnerProperty, value); }
        }

        private Button button;

        protected override void OnAttached()
        {
            base.OnAttached();

            button = AssociatedObject;
            // ContextMenuOwner is read only once here; a menu assigned later does not make the
            // button visible or hook Click.
            if (button != null)
            {
                // If there is no context menu then collapse the button. 
                // This can be the case when the view has no selected items.
                if (ContextMenuOwner?.ContextMenu == null)
                {
                    button.Visibility = Visibility.Collapsed;
                }
                else
                {
                    button.Click += OpenContextMenu;
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            
            if (button != null)
            {
                // Clearing the handler is harmless even when it was never added because the button
                // was collapsed.
                button.Click -= OpenContextMenu;
            }
        }

        private void OpenContextMenu(object sender, RoutedEventArgs e)
        {
            // The menu is looked up again on each click so the owner's current ContextMenu is the
            // one shown.
            ContextMenu cm = ContextMenuOwner?.ContextMenu;
            if (cm != null)
            {
                // Placing the menu against the button, below it, keeps it from opening at the
                // mouse position as it would for the owner.
                cm.PlacementTarget = button;
                cm.Placement = PlacementMode.Bottom;
                cm.IsOpen = true;
            }
        }
    }
}
