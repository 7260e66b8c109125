// Stand-in for Prism 5's Microsoft.Practices.Prism.PubSubEvents: IEventAggregator, EventAggregator,
// PubSubEvent<T> and ThreadOption.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public enum ThreadOption
    {
        /// <summary>The subscriber is called on the thread that publishes.</summary>
        PublisherThread,

        /// <summary>The subscriber is queued to the dispatcher of the thread that subscribed.</summary>
        UIThread,

        /// <summary>The subscriber is called on a thread-pool thread.</summary>
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : class, new();
    }

    /// <summary>
    /// Hands out one instance of each event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        public TEventType GetEvent<TEventType>() where TEventType : class, new()
        {
            lock (this.events)
            {
                object existing;
                if (!this.events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    this.events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// An event with a payload of type TPayload. Subscribers are held weakly unless
    /// keepSubscriberReferenceAlive is true; a subscriber whose target was collected is dropped.
    /// </summary>
    public class PubSubEvent<TPayload>
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <summary>
        /// Nothing is returned here, where Prism 5 returns a SubscriptionToken. A subscription can
        /// be removed only by passing the same action to Unsubscribe.
        /// </summary>
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread,
            bool keepSubscriberReferenceAlive = false, Predicate<TPayload> filter = null)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            // UIThread captures the dispatcher of the thread that subscribes. Prism 5 instead
            // posts to the SynchronizationContext that the EventAggregator captured when it was
            // constructed.
            var subscription = new Subscription
            {
                Action = new DelegateReference(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption,
                Dispatcher = threadOption == ThreadOption.UIThread ? Dispatcher.FromThread(Thread.CurrentThread) : null
            };
            lock (this.subscriptions)
            {
                this.subscriptions.Add(subscription);
            }
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (this.subscriptions)
            {
                this.subscriptions.RemoveAll(s => action.Equals(s.Action.GetDelegate()));
            }
        }

        public void Publish(TPayload payload)
        {
            var deliveries = new List<KeyValuePair<Subscription, Action<TPayload>>>();
            lock (this.subscriptions)
            {
                for (int i = this.subscriptions.Count - 1; i >= 0; i--)
                {
                    var subscription = this.subscriptions[i];
                    var action = (Action<TPayload>)subscription.Action.GetDelegate();
                    var filter = (Predicate<TPayload>)subscription.Filter?.GetDelegate();
                    if (action == null || (subscription.Filter != null && filter == null))
                    {
                        this.subscriptions.RemoveAt(i);
                        continue;
                    }
                    if (filter == null || filter(payload))
                    {
                        deliveries.Insert(0, new KeyValuePair<Subscription, Action<TPayload>>(subscription, action));
                    }
                }
            }
            foreach (var delivery in deliveries)
            {
                var action = delivery.Value;
                switch (delivery.Key.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(state => action(payload));
                        break;
                    case ThreadOption.UIThread:
                        var dispatcher = delivery.Key.Dispatcher;
                        // As in Prism 5, a UI-thread subscriber is always queued, never run inside Publish.
                        if (dispatcher != null)
                        {
                            dispatcher.BeginInvoke(action, payload);
                        }
                        else
                        {
                            // A UIThread subscriber made on a thread without a dispatcher runs
                            // inline on the publishing thread. Prism 5 throws
                            // InvalidOperationException at Subscribe when the aggregator has no UI
                            // context.
                            action(payload);
                        }
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            public DelegateReference Action;
            public DelegateReference Filter;
            public ThreadOption ThreadOption;
            public Dispatcher Dispatcher;
        }
    }

    /// <summary>
    /// Holds a delegate strongly, or only its method and a weak reference to its target.
    /// </summary>
    internal sealed class DelegateReference
    {
        private readonly Delegate strongDelegate;
        private readonly WeakReference weakTarget;
        private readonly MethodInfo method;
        private readonly Type delegateType;

        public DelegateReference(Delegate target, bool keepReferenceAlive)
        {
            if (keepReferenceAlive || target.Target == null)
            {
                this.strongDelegate = target;
            }
            else
            {
                this.weakTarget = new WeakReference(target.Target);
                this.method = target.Method;
                this.delegateType = target.GetType();
            }
        }

        /// <summary>
        /// The delegate, or null once its target has been collected.
        /// </summary>
        public Delegate GetDelegate()
        {
            if (this.strongDelegate != null)
            {
                return this.strongDelegate;
            }
            var target = this.weakTarget.Target;
            return target == null ? null : Delegate.CreateDelegate(this.delegateType, target, this.method);
        }
    }
}
