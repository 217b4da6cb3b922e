using System;
using HitMasters3D.Systems;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// The enemy's strike: Shoot plays the attack animation, whose key strikes the player and
    /// then calls the shot's callback.
    /// </summary>
    public class EnemyWeapon
    {
        private readonly EnemyPresenter _enemy;
        private Action _onShot;

        public EnemyWeapon(EnemyPresenter enemy)
        {
            _enemy = enemy;
        }

        public void Shoot(Action onShot)
        {
            _onShot = onShot;
            _enemy.AnimationSystem.TriggerState(EnemyAnimationState.AttackState);
        }

        /// <summary>
        /// Called by the attack animation's key once the strike is dealt; an enemy that stopped
        /// attacking meanwhile goes on with nothing.
        /// </summary>
        public void OnStrike()
        {
            var onShot = _onShot;
            _onShot = null;

            if (_enemy.EnemyStateMachine.CurrentState is AttackState)
                onShot?.Invoke();
        }
    }
}
