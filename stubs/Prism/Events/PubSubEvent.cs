// Stand-in for Prism's event aggregator (Prism.Events): one event object per type; Publish calls the subscribers on the publisher's thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEventType GetEvent<TEventType>() where TEventType : new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var ev))
                    _events[typeof(TEventType)] = ev = new TEventType();
                return (TEventType)ev;
            }
        }
    }

    public class PubSubEvent<TPayload>
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (_subscribers) _subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers) subscribers = _subscribers.ToArray();
            foreach (var subscriber in subscribers)
                subscriber(payload);
        }
    }

    public class PubSubEvent : PubSubEvent<object>
    {
        public void Subscribe(Action action)
        {
            Subscribe(_ => action());
        }

        public void Publish()
        {
            Publish(null);
        }
    }
}
