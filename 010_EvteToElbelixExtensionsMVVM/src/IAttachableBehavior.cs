/*
 * Declares attaching a behavior to a DependencyObject, detaching it, and reading its associated
 * object as a given type.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace EvteTo.Elbelix.Extensions.MVVM;
public interface IAttachableBehavior
{
	void OnAttach(DependencyObject target);
	void OnDetach(DependencyObject source);
	T? GetAssociatedObject<T>() where T : DependencyObject;
}
