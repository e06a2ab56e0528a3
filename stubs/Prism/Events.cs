// Stand-in for Prism (Prism.Events): the event aggregator, written from what this program calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    /// <summary>
    /// Nothing here takes the token back, unlike Prism's Unsubscribe, so a subscription ends only
    /// when its weakly held target is collected.
    /// </summary>
    public class SubscriptionToken
    {
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// One event instance per type. UIThread handlers run through the SynchronizationContext that
    /// was current when the aggregator was made, or directly where there was none; they run before
    /// Publish returns, so a publisher on the UI thread sees their effect at once.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType { SynchronizationContext = _synchronizationContext };
                    _events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        internal SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }

            return subscription.Token;
        }

        protected void InternalPublish(params object[] arguments)
        {
            var actions = new List<KeyValuePair<ThreadOption, Delegate>>();
            lock (_subscriptions)
            {
                foreach (var subscription in _subscriptions)
                {
                    var liveAction = subscription.GetAction();
                    if (liveAction != null)
                    {
                        actions.Add(new KeyValuePair<ThreadOption, Delegate>(subscription.ThreadOption, liveAction));
                    }
                }

                // Subscribers whose target was collected are dropped here.
                _subscriptions.RemoveAll(s => s.IsCollected);
            }

            foreach (var pair in actions)
            {
                var action = pair.Value;
                switch (pair.Key)
                {
                    // Prism posts UIThread handlers asynchronously and throws
                    // InvalidOperationException on subscribing when the aggregator has no
                    // SynchronizationContext; here Send runs them before Publish continues, and
                    // without a context they fall to the direct call.
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Send(_ => action.DynamicInvoke(arguments), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action.DynamicInvoke(arguments));
                        break;
                    default:
                        // DynamicInvoke wraps a handler's exception in TargetInvocationException;
                        // Prism calls the typed delegate, so there the publisher sees the original
                        // exception.
                        action.DynamicInvoke(arguments);
                        break;
                }
            }
        }

        /// <summary>
        /// Without keepSubscriberReferenceAlive only a weak reference to the handler's target is
        /// kept, so the subscription does not keep the subscriber alive.
        /// </summary>
        private class Subscription
        {
            private readonly Delegate _action;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Type _delegateType;

            internal Subscription(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            {
                ThreadOption = threadOption;
                if (keepSubscriberReferenceAlive || action.Target == null)
                {
                    _action = action;
                    return;
                }

                _target = new WeakReference(action.Target);
                _method = action.Method;
                _delegateType = action.GetType();
            }

            internal ThreadOption ThreadOption { get; }

            internal SubscriptionToken Token { get; } = new SubscriptionToken();

            internal bool IsCollected => _action == null && !_target.IsAlive;

            internal Delegate GetAction()
            {
                if (_action != null)
                {
                    return _action;
                }

                object target = _target.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);
        }

        public void Publish()
        {
            InternalPublish();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive);
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }
    }
}
