// Stand-in for the unserved Prism library: only the members that this project calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Unlike Prism, which also offers a BackgroundThread option, this stub has only these two.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>The subscriber is called on the thread that publishes.</summary>
        PublisherThread,
        /// <summary>The subscriber is posted to the synchronization context of the aggregator's thread.</summary>
        UIThread,
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// One instance of each event type. The synchronization context of the thread that makes the
    /// aggregator is the one UIThread subscribers run on.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = synchronizationContext };
                    events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Disposing the token removes the subscription it was given for.
    /// </summary>
    public class SubscriptionToken : IDisposable, IEquatable<SubscriptionToken>
    {
        private readonly Guid token = Guid.NewGuid();
        private Action<SubscriptionToken> unsubscribe;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribe)
        {
            this.unsubscribe = unsubscribe;
        }

        public bool Equals(SubscriptionToken other) => other != null && token == other.token;

        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);

        public override int GetHashCode() => token.GetHashCode();

        public void Dispose()
        {
            unsubscribe?.Invoke(this);
            unsubscribe = null;
        }
    }

    /// <summary>
    /// Holds the subscriptions of one event. Without keepSubscriberReferenceAlive the subscriber's
    /// target is held weakly: once it is collected the subscription is dropped.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Token.Equals(token));
            }
        }

        protected SubscriptionToken InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            ArgumentNullException.ThrowIfNull(action);
            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive, new SubscriptionToken(Unsubscribe));
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        /// <summary>
        /// Calls each live subscriber in subscription order, through invoke, on the thread its
        /// subscription asked for.
        /// </summary>
        protected void InternalPublish(Action<Delegate> invoke)
        {
            var targets = new List<(Delegate Action, ThreadOption ThreadOption)>();
            lock (subscriptions)
            {
                for (int i = subscriptions.Count - 1; i >= 0; i--)
                {
                    var action = subscriptions[i].GetAction();
                    if (action == null)
                    {
                        subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        targets.Insert(0, (action, subscriptions[i].ThreadOption));
                    }
                }
            }
            foreach (var (action, threadOption) in targets)
            {
                var context = SynchronizationContext;
                // Unlike Prism, this stub does not always post a UIThread subscriber to the
                // captured context. Prism posts it even when the publisher already runs on that
                // context, and throws at Subscribe when the aggregator was made without a context.
                // Here the subscriber is called at once on the publishing thread in both of those
                // cases.
                if (threadOption == ThreadOption.UIThread && context != null && context != SynchronizationContext.Current)
                {
                    context.Post(_ => invoke(action), null);
                }
                else
                {
                    invoke(action);
                }
            }
        }

        private sealed class Subscription
        {
            private readonly Delegate action;
            private readonly WeakReference target;
            private readonly MethodInfo method;
            private readonly Type delegateType;

            public Subscription(Delegate action, ThreadOption threadOption, bool keepAlive, SubscriptionToken token)
            {
                ThreadOption = threadOption;
                Token = token;
                if (keepAlive || action.Target == null)
                {
                    this.action = action;
                }
                else
                {
                    target = new WeakReference(action.Target);
                    method = action.Method;
                    delegateType = action.GetType();
                }
            }

            public ThreadOption ThreadOption { get; }

            public SubscriptionToken Token { get; }

            /// <summary>
            /// Null once a weakly held target has been collected.
            /// </summary>
            public Delegate GetAction()
            {
                if (action != null)
                {
                    return action;
                }
                var instance = target.Target;
                return instance == null ? null : method.CreateDelegate(delegateType, instance);
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);
        }

        public void Publish()
        {
            InternalPublish(action => ((Action)action)());
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(action => ((Action<TPayload>)action)(payload));
        }
    }
}
