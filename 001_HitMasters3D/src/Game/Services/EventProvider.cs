/*
 * Keeps one combined no-argument handler per event type and calls it when an event of exactly that
 * runtime type is raised. Subscribing to an unseen type combines the handler with null, which
 * gives the handler alone. Unsubscribing removes one occurrence, and raising an event nobody
 * subscribed to does nothing.
 */
using System;
using System.Collections.Generic;

namespace Game.Services
{
    public class EventProvider : IEventProvider
    {
        private readonly Dictionary<Type, Action> _handlers = new Dictionary<Type, Action>();

        public void Subscribe<TEvent>(Action handler)
        {
            _handlers.TryGetValue(typeof(TEvent), out var handlers);
            _handlers[typeof(TEvent)] = handlers + handler;
        }

        public void Unsubscribe<TEvent>(Action handler)
        {
            if (_handlers.TryGetValue(typeof(TEvent), out var handlers))
                _handlers[typeof(TEvent)] = handlers - handler;
        }

        public void RaiseEvent(object evt)
        {
            if (_handlers.TryGetValue(evt.GetType(), out var handlers))
                handlers?.Invoke();
        }
    }
}
