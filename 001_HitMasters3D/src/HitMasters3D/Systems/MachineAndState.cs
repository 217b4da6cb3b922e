using System;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Marker interface, so T can be constrained without naming the generic machine.
    /// </summary>
    public interface IStateMachine { }

    /// <summary>
    /// T is the concrete machine itself, so each State&lt;T&gt; holds a typed reference back.
    /// </summary>
    public abstract class StateMachine<T> : IStateMachine
    where T : IStateMachine
    {
        public event Action StateChanging;

        public State<T> State;

        public virtual void SetState(State<T> state)
        {
        }

        public void StopActiveState()
        {
        }
    }

    public abstract class State<T> where T : IStateMachine
    {
        protected T _stateMachine;

        protected bool _stopped;

        public virtual void Begin()
        {
        }

        public virtual void Stop()
        {
        }

        protected virtual void LogMessageOnBegin<U>()
        {
        }
        
        protected virtual void LogMessageOnStop<U>()
        {
        }
    }
}
