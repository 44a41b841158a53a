/*
 * Declares a behavior that is attached to and detached from a dependency object, and returns the
 * associated object cast to a requested type.
 */
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    public interface IAttachableBehavior
    {
        void OnAttach(DependencyObject target);
        void OnDetach(DependencyObject source);
        T GetAssociatedObject<T>() where T : DependencyObject;
    }
}
