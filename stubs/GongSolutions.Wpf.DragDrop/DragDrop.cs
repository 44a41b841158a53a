// Stand-in for the gong-wpf-dragdrop library, which is not served here; written from this project's
// callers only (a view-model exposes a DefaultDropHandler subclass for views to bind as the drop handler).
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Attached properties that turn on drag-and-drop of ItemsControl items:
    /// <c>dd:DragDrop.IsDragSource="True" dd:DragDrop.IsDropTarget="True" dd:DragDrop.DropHandler="{Binding Handler}"</c>.
    /// A drag source starts a WPF drag of the item under the mouse; a drop target builds an
    /// <see cref="IDropInfo"/> for each DragOver and Drop and hands it to its DropHandler (or to a
    /// <see cref="DefaultDropHandler"/> when none is set).
    /// </summary>
    public static class DragDrop
    {
        private static readonly string DataFormat = typeof(IDragInfo).FullName;
        private static readonly IDropTarget defaultDropHandler = new DefaultDropHandler();

        // One mouse, so one pending drag at a time.
        private static DragInfo pendingDrag;
        private static Point dragStart;

        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop),
                new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop),
                new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop),
                new PropertyMetadata(null));

        public static bool GetIsDragSource(UIElement element) => (bool)element.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement element, bool value) => element.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

        public static IDropTarget GetDropHandler(UIElement element) => (IDropTarget)element.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement element, IDropTarget value) => element.SetValue(DropHandlerProperty, value);

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element) || DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }

            element.PreviewMouseLeftButtonDown -= OnSourceMouseDown;
            element.PreviewMouseMove -= OnSourceMouseMove;
            element.PreviewMouseLeftButtonUp -= OnSourceMouseUp;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += OnSourceMouseDown;
                element.PreviewMouseMove += OnSourceMouseMove;
                element.PreviewMouseLeftButtonUp += OnSourceMouseUp;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element) || DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }

            element.DragEnter -= OnTargetDragOver;
            element.DragOver -= OnTargetDragOver;
            element.Drop -= OnTargetDrop;
            element.AllowDrop = (bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                // No insertion line is drawn between items while dragging in this stub, and
                // DragLeave is not handled, unlike the library, whose default handler shows an
                // insertion adorner at the drop position.
                element.DragEnter += OnTargetDragOver;
                element.DragOver += OnTargetDragOver;
                element.Drop += OnTargetDrop;
            }
        }

        // ---- drag source ----

        private static void OnSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            pendingDrag = null;
            if (e.ClickCount != 1 || !(sender is ItemsControl itemsControl))
            {
                return;
            }

            var container = ContainerUnder(itemsControl, e.OriginalSource);
            if (container == null)
            {
                return;
            }

            object item = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
            if (item == null || item == DependencyProperty.UnsetValue)
            {
                return;
            }

            IEnumerable collection = CollectionOf(itemsControl);
            int index = (collection as IList)?.IndexOf(item) ?? itemsControl.ItemContainerGenerator.IndexFromContainer(container);
            // Only the single item under the mouse is ever dragged in this stub; the library, when
            // several items of a multi-select control are selected, drags all of them together as
            // one collection.
            pendingDrag = new DragInfo(item, collection, index, itemsControl);
            dragStart = e.GetPosition(itemsControl);
        }

        private static void OnSourceMouseMove(object sender, MouseEventArgs e)
        {
            var info = pendingDrag;
            if (info == null || !ReferenceEquals(info.VisualSource, sender) || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Point position = e.GetPosition(info.VisualSource);
            if (Math.Abs(position.X - dragStart.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(position.Y - dragStart.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            pendingDrag = null;
            var data = new DataObject();
            data.SetData(DataFormat, info);
            System.Windows.DragDrop.DoDragDrop(info.VisualSource, data, DragDropEffects.Copy | DragDropEffects.Move);
        }

        private static void OnSourceMouseUp(object sender, MouseButtonEventArgs e)
        {
            pendingDrag = null;
        }

        // ---- drop target ----

        private static void OnTargetDragOver(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            var dropInfo = CreateDropInfo(target, e);
            HandlerOf(target).DragOver(dropInfo);
            e.Effects = dropInfo.Effects & e.AllowedEffects;
            e.Handled = true;
        }

        private static void OnTargetDrop(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            var dropInfo = CreateDropInfo(target, e);
            var handler = HandlerOf(target);

            // DragOver decides the effect, so Drop sees the same Effects the cursor showed.
            handler.DragOver(dropInfo);
            dropInfo.Effects &= e.AllowedEffects;
            if (dropInfo.Effects != DragDropEffects.None)
            {
                handler.Drop(dropInfo);
            }

            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static IDropTarget HandlerOf(UIElement target) => GetDropHandler(target) ?? defaultDropHandler;

        private static DropInfo CreateDropInfo(UIElement target, DragEventArgs e)
        {
            IDragInfo dragInfo = e.Data.GetDataPresent(DataFormat) ? e.Data.GetData(DataFormat) as IDragInfo : null;
            object data = dragInfo != null ? dragInfo.SourceItem : e.Data;

            object targetItem = null;
            IEnumerable collection = null;
            int insertIndex = -1;

            if (target is ItemsControl itemsControl)
            {
                collection = CollectionOf(itemsControl);
                var container = ContainerUnder(itemsControl, e.OriginalSource) as FrameworkElement;
                object item = container == null ? null : itemsControl.ItemContainerGenerator.ItemFromContainer(container);
                if (item != null && item != DependencyProperty.UnsetValue)
                {
                    targetItem = item;
                    int index = (collection as IList)?.IndexOf(item) ?? -1;
                    if (index < 0)
                    {
                        index = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
                    }

                    // The second half of the item (right half in a horizontal panel) inserts after it.
                    Point position = e.GetPosition(container);
                    bool after = IsHorizontal(container)
                        ? position.X > container.ActualWidth / 2
                        : position.Y > container.ActualHeight / 2;
                    insertIndex = after ? index + 1 : index;
                }
                else
                {
                    insertIndex = CountOf(collection);
                }
            }

            return new DropInfo(data, dragInfo, targetItem, collection, insertIndex, target, e.KeyStates);
        }

        // ---- helpers ----

        /// <summary>ItemsSource (unwrapped from a collection view) when bound, otherwise Items.</summary>
        private static IEnumerable CollectionOf(ItemsControl itemsControl)
        {
            var source = itemsControl.ItemsSource;
            if (source is ICollectionView view)
            {
                return view.SourceCollection;
            }

            return source ?? itemsControl.Items;
        }

        private static int CountOf(IEnumerable collection)
        {
            if (collection is ICollection c)
            {
                return c.Count;
            }

            int count = 0;
            if (collection != null)
            {
                foreach (var _ in collection)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>The item container of <paramref name="itemsControl"/> that holds the element, or null.</summary>
        private static DependencyObject ContainerUnder(ItemsControl itemsControl, object originalSource)
        {
            var element = originalSource as DependencyObject;

            // Text elements such as a Run are not visuals; climb to the visual that hosts them.
            while (element != null && !(element is Visual))
            {
                element = LogicalTreeHelper.GetParent(element);
            }

            if (element == null || ReferenceEquals(element, itemsControl))
            {
                return null;
            }

            return ItemsControl.ContainerFromElement(itemsControl, element);
        }

        private static bool IsHorizontal(DependencyObject container)
        {
            switch (VisualTreeHelper.GetParent(container))
            {
                case StackPanel stackPanel:
                    return stackPanel.Orientation == Orientation.Horizontal;
                case VirtualizingStackPanel virtualizingStackPanel:
                    return virtualizingStackPanel.Orientation == Orientation.Horizontal;
                case WrapPanel wrapPanel:
                    return wrapPanel.Orientation == Orientation.Horizontal;
                default:
                    return false;
            }
        }
    }
}
