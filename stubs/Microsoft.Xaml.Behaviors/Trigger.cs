// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only (StorageSharingSettingView: EventTrigger with InvokeCommandAction).
using System;
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Base of every trigger: when it fires, it invokes its actions in order. Like a behavior it is a
    /// Freezable, so that in the Interaction.Triggers collection of an element it gets that element as
    /// its inheritance context and passes it on to its actions, whose bindings then use the element's
    /// DataContext.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Freezable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(TriggerActionCollection), typeof(TriggerBase),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        private DependencyObject associatedObject;

        internal TriggerBase()
        {
            // Held as a property value so this trigger is the actions' inheritance context.
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        /// <summary>The actions invoked when the trigger fires.</summary>
        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        /// <summary>The element this trigger is attached to, or null.</summary>
        protected DependencyObject AssociatedObject => associatedObject;

        /// <summary>
        /// Attaches to <paramref name="dependencyObject"/> and runs OnAttached. Attaching to the
        /// object already held does nothing; attaching to another one detaches from the first.
        /// Null only detaches.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, associatedObject))
            {
                return;
            }

            if (associatedObject != null)
            {
                Detach();
            }

            if (dependencyObject == null)
            {
                return;
            }

            associatedObject = dependencyObject;
            OnAttached();
        }

        /// <summary>
        /// Runs OnDetaching while AssociatedObject is still set, then clears it. Does nothing when
        /// not attached.
        /// </summary>
        public void Detach()
        {
            if (associatedObject == null)
            {
                return;
            }

            OnDetaching();
            associatedObject = null;
        }

        /// <summary>Called after AssociatedObject is set.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before AssociatedObject is cleared.</summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>Invokes each action, in order, with <paramref name="parameter"/>.</summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        /// <summary>Triggers hold event subscriptions, so they never freeze.</summary>
        protected override bool FreezeCore(bool isChecking) => false;

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// Something a trigger does when it fires.
    /// </summary>
    public abstract class TriggerAction : Freezable
    {
        internal TriggerAction()
        {
        }

        internal void CallInvoke(object parameter) => Invoke(parameter);

        /// <summary>Does the action; <paramref name="parameter"/> is what the trigger passes (for an event, its arguments).</summary>
        protected abstract void Invoke(object parameter);

        protected override bool FreezeCore(bool isChecking) => false;

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// The actions of one trigger.
    /// </summary>
    public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        protected override bool FreezeCore(bool isChecking) => false;

        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }
}
