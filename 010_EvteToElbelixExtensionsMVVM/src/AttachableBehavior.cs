/*
 * A generic IAttachableBehavior that hands the element it is attached to, cast to T, to actions
 * set by the caller. OnAttach stores the element and runs AttachAction. OnDetach runs DetachAction
 * on the stored element, then clears it.
 */
using System;
using System.Windows;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class AttachableBehavior<T> : IAttachableBehavior where T : DependencyObject
    {
        public Action<T> AttachAction { private get; set; }

        public Action<T> DetachAction { private get; set; }


        public T AssociatedObject { get; private set; }


        public void OnAttach(DependencyObject target)
        {
            // If the target is not a T, AssociatedObject becomes null and AttachAction still runs,
            // with null.
            AssociatedObject = target as T;

            AttachAction?.Invoke(AssociatedObject);
        }

        public void OnDetach(DependencyObject source)
        {
            if (DetachAction != null)
            {
                DetachAction(AssociatedObject);
            }

            AssociatedObject = null;
        }

        public T1 GetAssociatedObject<T1>() where T1 : DependencyObject
        {
            return AssociatedObject as T1;
        }
    }
}
