// Stand-in for Prism.Events (Prism.Core), which NuGet does not serve here: only the members the program calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Prism.Events
{
    /// <summary>Where a subscriber is called.</summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that publishes.</summary>
        PublisherThread,
        /// <summary>On the UI thread, through the synchronization context the aggregator was made on.</summary>
        UIThread
    }

    /// <summary>
    /// Base of every event. Subscribers are held weakly, so a subscriber that nothing else keeps is
    /// dropped and its finalizer can run.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        internal SynchronizationContext SynchronizationContext { get; set; }

        protected void Subscribe(Delegate action, ThreadOption threadOption)
        {
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription(action, threadOption));
            }
        }

        protected void Unsubscribe(Delegate action)
        {
            lock (subscriptions)
            {
                // Every subscription with this delegate is removed, where Prism removes only the
                // first match.
                subscriptions.RemoveAll(s => s.Matches(action));
            }
        }

        protected void Publish(params object[] arguments)
        {
            List<Subscription> current;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.IsAlive);
                current = new List<Subscription>(subscriptions);
            }
            foreach (var subscription in current)
            {
                subscription.Invoke(arguments, SynchronizationContext);
            }
        }

        private class Subscription
        {
            private readonly WeakReference target;
            private readonly MethodInfo method;
            private readonly ThreadOption threadOption;

            public Subscription(Delegate action, ThreadOption threadOption)
            {
                target = action.Target == null ? null : new WeakReference(action.Target);
                method = action.Method;
                this.threadOption = threadOption;
            }

            public bool IsAlive => target == null || target.IsAlive;

            public bool Matches(Delegate action) =>
                method == action.Method && (target == null ? action.Target == null : ReferenceEquals(target.Target, action.Target));

            public void Invoke(object[] arguments, SynchronizationContext context)
            {
                var receiver = target?.Target;
                if (target != null && receiver == null)
                {
                    return;
                }
                // With UIThread but no synchronization context (an aggregator made off a UI
                // thread), the subscriber runs here on the publishing thread; Prism instead throws
                // from Subscribe in that case.
                if (threadOption == ThreadOption.UIThread && context != null)
                {
                    context.Post(_ => Call(receiver, arguments), null);
                }
                else
                {
                    Call(receiver, arguments);
                }
            }

            private void Call(object receiver, object[] arguments)
            {
                try
                {
                    method.Invoke(receiver, arguments);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    /// <summary>An event without a payload.</summary>
    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Subscribe returns nothing in this stub, where Prism returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action action, ThreadOption threadOption) => base.Subscribe(action, threadOption);

        public void Unsubscribe(Action action) => base.Unsubscribe(action);

        public void Publish() => base.Publish();
    }

    /// <summary>An event with a payload of type T.</summary>
    public class PubSubEvent<T> : EventBase
    {
        public void Subscribe(Action<T> action) => Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action<T> action, ThreadOption threadOption) => base.Subscribe(action, threadOption);

        public void Unsubscribe(Action<T> action) => base.Unsubscribe(action);

        public void Publish(T payload) => base.Publish(payload);
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Hands out one instance of each event type.</summary>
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
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
