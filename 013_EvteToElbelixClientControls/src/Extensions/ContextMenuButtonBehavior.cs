using Microsoft.Xaml.Behaviors;
using System.ComponentModel;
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
            DependencyProperty.Register("ContextMenuOwner", typeof(FrameworkElement), typeof(ContextMenuButtonBehavior), new PropertyMetadata(null, OnContextMenuOwnerChanged));

        private static readonly DependencyPropertyDescriptor ContextMenuDescriptor =
            DependencyPropertyDescriptor.FromProperty(FrameworkElement.ContextMenuProperty, typeof(FrameworkElement));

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

        private void OnOwnerContextMenuChanged(object sender, System.EventArgs e)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            if (button != null)
            {
                button.Visibility = ContextMenuOwner?.ContextMenu == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }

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
            // The owner and its ContextMenu are watched so the button follows later changes.
            if (button != null)
            {
                // If there is no context menu then collapse the button. 
                // This can be the case when the view has no selected items.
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
            // The menu is looked up again on each click so the owner's current ContextMenu is the
            // one shown.
            ContextMenu contextMenu = ContextMenuOwner?.ContextMenu;
            if (contextMenu != null)
            {
                // Placing the menu against the button, below it, keeps it from opening at the
                // mouse position as it would for the owner.
                contextMenu.PlacementTarget = button;
                contextMenu.Placement = PlacementMode.Bottom;
                contextMenu.IsOpen = true;
            }
        }
    }
}
