/*
 * Generic state machine in which T is the concrete machine type, so each State<T> sees its machine
 * as T. SetState stops the active state, raises StateChanging, stores the new state, links it to
 * the machine and calls Begin; a null state leaves the machine empty.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public interface IStateMachine { }

    public abstract class StateMachine<T> : IStateMachine
    where T : IStateMachine
    {
        public event Action StateChanging;

        /// <summary>
        /// Setting it is SetState: the active state stops and the new one begins.
        /// </summary>
        public State<T> State
        {
            get => _state;
            set => SetState(value);
        }

        private State<T> _state;

        public virtual void SetState(State<T> state)
        {
            StopActiveState();
            StateChanging?.Invoke();

            _state = state;
            if (state == null)
                return;

            // This works when the machine is a T, as CharacterStateMachine is a
            // StateMachine<CharacterStateMachine>; otherwise the cast throws InvalidCastException.
            state._stateMachine = (T)(IStateMachine)this;
            state.Begin();
        }

        /// <summary>
        /// Stops the active state and leaves the machine without one.
        /// </summary>
        public void StopActiveState()
        {
            var state = _state;
            // The field is cleared before Stop runs, so a Stop that sets another state finds no
            // active state and cannot stop this one twice.
            _state = null;
            state?.Stop();
        }
    }

    public abstract class State<T> where T : IStateMachine
    {
        protected internal T _stateMachine;

        protected bool _stopped;

        protected T StateMachine => _stateMachine;

        public virtual void Begin()
        {
            _stopped = false;
        }

        public virtual void Stop()
        {
            _stopped = true;
        }

        protected virtual void LogMessageOnBegin<U>()
        {
            Debug.Log($"{typeof(U).Name} began");
        }
        
        protected virtual void LogMessageOnStop<U>()
        {
            Debug.Log($"{typeof(U).Name} stopped");
        }
    }
}
