// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only (ContextMenuButtonBehavior, FocusBehavior, HideFlyoutBehavior, ServiceBase<T>).
using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// What behaviors and triggers share. It is a Freezable so that, when it sits in the
    /// Interaction.Behaviors or Interaction.Triggers collection of an element, it gets that element
    /// as its inheritance context and bindings on its own dependency properties can use the
    /// element's DataContext and ElementName scope. It is attached to one element at a time.
    /// </summary>
    public abstract class AttachableObject : Freezable
    {
        private DependencyObject associatedObject;

        internal AttachableObject()
        {
        }

        /// <summary>The element this object is attached to, or null.</summary>
        /// <remarks>Readable from any thread, so callers can marshal work to the element's dispatcher.</remarks>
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

            CheckAttachable(dependencyObject);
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

        /// <summary>Throws when this object can't be attached to <paramref name="dependencyObject"/>.</summary>
        internal virtual void CheckAttachable(DependencyObject dependencyObject)
        {
        }

        /// <summary>Called after AssociatedObject is set.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before AssociatedObject is cleared.</summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>Behaviors and triggers hold event subscriptions and per-element state, so they never freeze.</summary>
        protected override bool FreezeCore(bool isChecking) => false;

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// Non-generic base of every behavior.
    /// </summary>
    public abstract class Behavior : AttachableObject
    {
        private readonly Type associatedType;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        /// <summary>The element type this behavior can be attached to.</summary>
        protected Type AssociatedType => associatedType;

        internal override void CheckAttachable(DependencyObject dependencyObject)
        {
            if (!associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(
                    $"{GetType().Name} can only be attached to a {associatedType.Name}, not to a {dependencyObject.GetType().Name}.");
            }
        }
    }

    /// <summary>
    /// A behavior that can only be attached to a <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        /// <summary>The element this behavior is attached to, or null.</summary>
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
