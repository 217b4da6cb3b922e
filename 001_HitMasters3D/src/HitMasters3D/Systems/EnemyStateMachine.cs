using System;
using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Passes itself as T, so its states see a typed EnemyPresenter.
    /// </summary>
    public class EnemyStateMachine : StateMachine<EnemyStateMachine>
    {
        public EnemyPresenter EnemyPresenter { get; private set; }

        public EnemyPresenter Target => EnemyPresenter;

        public State<EnemyStateMachine> CurrentState => State;

        public StateMachine<EnemyStateMachine> EnemyStateMachineController => this;

        /// <summary>
        /// The enemy starts idle, waiting for its activation.
        /// </summary>
        public EnemyStateMachine(EnemyPresenter enemy)
        {
            EnemyPresenter = enemy;
            SetState(new IdleState());
        }

        /// <summary>
        /// Begins a new TState, then hands it to onEnter.
        /// </summary>
        public void TransitionTo<TState>(Action<TState> onEnter) where TState : State<EnemyStateMachine>, new()
        {
            var state = new TState();
            SetState(state);
            onEnter?.Invoke(state);
        }
    }
}
