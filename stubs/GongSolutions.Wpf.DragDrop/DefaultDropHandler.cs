// Stand-in for the gong-wpf-dragdrop library, which is not served here; written from this project's
// callers only (015 EntitlementsViewModel.FavoriteDropHandler overrides Drop and calls base.Drop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Accepts an item dragged from an ItemsControl and puts it into the target collection at the
    /// insert index: within one collection it is moved, between collections it is moved (or copied
    /// with Ctrl held).
    /// </summary>
    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
            if (!CanAcceptData(dropInfo))
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            bool sameCollection = ReferenceEquals(dropInfo.DragInfo?.SourceCollection, dropInfo.TargetCollection);
            bool copy = !sameCollection && dropInfo.KeyStates.HasFlag(DragDropKeyStates.ControlKey);
            dropInfo.Effects = copy ? DragDropEffects.Copy : DragDropEffects.Move;
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
            if (!CanAcceptData(dropInfo))
            {
                return;
            }

            var target = (IList)dropInfo.TargetCollection;
            object item = dropInfo.Data;
            int insertIndex = dropInfo.InsertIndex;
            if (insertIndex < 0 || insertIndex > target.Count)
            {
                insertIndex = target.Count;
            }

            var source = dropInfo.DragInfo?.SourceCollection as IList;
            if (source != null && ReferenceEquals(source, target))
            {
                int oldIndex = target.IndexOf(item);
                if (oldIndex >= 0)
                {
                    // Removing the item first shifts every later index down by one.
                    if (oldIndex < insertIndex)
                    {
                        insertIndex--;
                    }

                    if (oldIndex != insertIndex)
                    {
                        Move(target, oldIndex, insertIndex);
                    }

                    return;
                }
            }
            else if (source != null && dropInfo.Effects != DragDropEffects.Copy && IsWritable(source))
            {
                source.Remove(item);
            }

            target.Insert(insertIndex, item);
        }

        /// <summary>
        /// True when there is data, the target collection can be changed, and the data fits the
        /// collection's element type.
        /// </summary>
        protected virtual bool CanAcceptData(IDropInfo dropInfo)
        {
            if (dropInfo?.Data == null || dropInfo.DragInfo == null || !(dropInfo.TargetCollection is IList target) || !IsWritable(target))
            {
                return false;
            }

            Type elementType = GetElementType(target);
            return elementType == null || elementType.IsInstanceOfType(dropInfo.Data);
        }

        private static bool IsWritable(IList list) => !list.IsReadOnly && !list.IsFixedSize;

        private static Type GetElementType(IEnumerable collection)
        {
            return collection.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault();
        }

        /// <summary>
        /// Uses the collection's own Move(int, int) (ObservableCollection has one) so bound views keep
        /// the item's container and selection; otherwise removes and re-inserts.
        /// </summary>
        private static void Move(IList list, int oldIndex, int newIndex)
        {
            MethodInfo move = list.GetType().GetMethod("Move", BindingFlags.Public | BindingFlags.Instance,
                null, new[] { typeof(int), typeof(int) }, null);
            if (move != null)
            {
                move.Invoke(list, new object[] { oldIndex, newIndex });
                return;
            }

            object item = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, item);
        }
    }
}
