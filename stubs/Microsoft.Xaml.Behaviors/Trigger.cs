// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only (StorageSharingSettingView: EventTrigger with InvokeCommandAction).
using System;
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Base of every trigger: when it fires, it invokes its actions in order. In the
    /// Interaction.Triggers collection of an element it gets that element as its inheritance context
    /// and passes it on to its actions, whose bindings then use the element's DataContext.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachableObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(TriggerActionCollection), typeof(TriggerBase),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        internal TriggerBase()
        {
            // Held as a property value so this trigger is the actions' inheritance context.
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        /// <summary>The actions invoked when the trigger fires.</summary>
        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        /// <summary>Invokes each action, in order, with <paramref name="parameter"/>.</summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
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
