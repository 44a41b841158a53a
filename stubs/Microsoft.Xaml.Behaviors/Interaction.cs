// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Hosts the Behaviors attached collection, used from XAML as
    /// <c>&lt;i:Interaction.Behaviors&gt;&lt;local:SomeBehavior/&gt;&lt;/i:Interaction.Behaviors&gt;</c>.
    /// </summary>
    public static class Interaction
    {
        // Registered under a name other than "Behaviors" so XAML always goes through GetBehaviors
        // and adds to the collection instead of trying to set the property.
        private static readonly DependencyProperty BehaviorsCollectionProperty =
            DependencyProperty.RegisterAttached("BehaviorsCollection", typeof(BehaviorCollection), typeof(Interaction),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Returns the element's behavior collection, creating it on first use. Behaviors added to it
        /// are attached to <paramref name="obj"/>; removed ones are detached.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var collection = (BehaviorCollection)obj.GetValue(BehaviorsCollectionProperty);
            if (collection == null)
            {
                collection = new BehaviorCollection();
                // Setting it as a property value makes obj the collection's inheritance context, which
                // the collection passes on to the behaviors it holds.
                obj.SetValue(BehaviorsCollectionProperty, collection);
                collection.Attach(obj);
            }

            return collection;
        }
    }

    /// <summary>
    /// The behaviors of one element. Each behavior added is attached to the owning element and each
    /// removed one is detached.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> attached = new List<Behavior>();
        private DependencyObject owner;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        /// <summary>The element the behaviors are attached to, or null.</summary>
        public DependencyObject AssociatedObject => owner;

        internal void Attach(DependencyObject element)
        {
            if (ReferenceEquals(owner, element))
            {
                return;
            }

            Detach();
            owner = element;
            Synchronize();
        }

        internal void Detach()
        {
            foreach (var behavior in attached)
            {
                behavior.Detach();
            }

            attached.Clear();
            owner = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Synchronize();

        /// <summary>
        /// Compares the current items with those attached so far, so every kind of change (including
        /// Reset) is handled the same way.
        /// </summary>
        private void Synchronize()
        {
            if (owner == null)
            {
                return;
            }

            var current = new List<Behavior>();
            foreach (var behavior in this)
            {
                if (behavior != null && !current.Contains(behavior))
                {
                    current.Add(behavior);
                }
            }

            foreach (var behavior in attached.ToArray())
            {
                if (!current.Contains(behavior))
                {
                    attached.Remove(behavior);
                    behavior.Detach();
                }
            }

            foreach (var behavior in current)
            {
                if (!attached.Contains(behavior))
                {
                    attached.Add(behavior);
                    behavior.Attach(owner);
                }
            }
        }

        protected override bool FreezeCore(bool isChecking) => false;

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }
}
