using System;

namespace Game.Services
{
    /// <summary>
    /// Events are keyed by their class; the event objects carry no data.
    /// </summary>
    public interface IEventProvider
    {
        void Subscribe<TEvent>(Action handler);
        void Unsubscribe<TEvent>(Action handler);
        void RaiseEvent(object evt);
    }
}
