// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Hosts the Behaviors and Triggers attached collections, used from XAML as
    /// <c>&lt;i:Interaction.Behaviors&gt;&lt;local:SomeBehavior/&gt;&lt;/i:Interaction.Behaviors&gt;</c> and
    /// <c>&lt;i:Interaction.Triggers&gt;&lt;i:EventTrigger EventName="Loaded"&gt;...&lt;/i:EventTrigger&gt;&lt;/i:Interaction.Triggers&gt;</c>.
    /// </summary>
    public static class Interaction
    {
        // Registered under a name other than "Behaviors" so XAML always goes through GetBehaviors
        // and adds to the collection instead of trying to set the property.
        private static readonly DependencyProperty BehaviorsCollectionProperty =
            DependencyProperty.RegisterAttached("BehaviorsCollection", typeof(BehaviorCollection), typeof(Interaction),
                new FrameworkPropertyMetadata(null));

        private static readonly DependencyProperty TriggersCollectionProperty =
            DependencyProperty.RegisterAttached("TriggersCollection", typeof(TriggerCollection), typeof(Interaction),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Returns the element's behavior collection, creating it on first use. Behaviors added to it
        /// are attached to <paramref name="obj"/>; removed ones are detached.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj) =>
            GetCollection<BehaviorCollection, Behavior>(obj, BehaviorsCollectionProperty);

        /// <summary>
        /// Returns the element's trigger collection, creating it on first use, as GetBehaviors does.
        /// </summary>
        public static TriggerCollection GetTriggers(DependencyObject obj) =>
            GetCollection<TriggerCollection, TriggerBase>(obj, TriggersCollectionProperty);

        private static T GetCollection<T, TItem>(DependencyObject obj, DependencyProperty property)
            where T : AttachableCollection<TItem>, new()
            where TItem : AttachableObject
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var collection = (T)obj.GetValue(property);
            if (collection == null)
            {
                collection = new T();
                // Setting it as a property value makes obj the collection's inheritance context, which
                // the collection passes on to the objects it holds.
                obj.SetValue(property, collection);
                collection.Attach(obj);
            }

            return collection;
        }
    }

    /// <summary>
    /// The attached objects of one element. Each one added is attached to the owning element and each
    /// removed one is detached.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T> where T : AttachableObject
    {
        private readonly List<T> attached = new List<T>();
        private DependencyObject owner;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        /// <summary>The element the objects are attached to, or null.</summary>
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
            foreach (var item in attached)
            {
                item.Detach();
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

            var current = new List<T>();
            foreach (var item in this)
            {
                if (item != null && !current.Contains(item))
                {
                    current.Add(item);
                }
            }

            foreach (var item in attached.ToArray())
            {
                if (!current.Contains(item))
                {
                    attached.Remove(item);
                    item.Detach();
                }
            }

            foreach (var item in current)
            {
                if (!attached.Contains(item))
                {
                    attached.Add(item);
                    item.Attach(owner);
                }
            }
        }

        protected override bool FreezeCore(bool isChecking) => false;
    }

    /// <summary>
    /// The behaviors of one element.
    /// </summary>
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    /// <summary>
    /// The triggers of one element.
    /// </summary>
    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }
}
