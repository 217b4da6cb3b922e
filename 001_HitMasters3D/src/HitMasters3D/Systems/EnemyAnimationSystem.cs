using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Animation system for enemies, using EnemyAnimationState hashes.
    /// </summary>
    public class EnemyAnimationSystem : AnimationSystem<EnemyAnimationState>
    {
        /// <summary>
        /// While set, a hit that damages the enemy turns its bool states off (ChaseState sets it).
        /// </summary>
        public bool RefreshAnimatorOnTakeDamage { get; set; }

        public EnemyAnimationSystem(EnemyPresenter enemy) : base(enemy.Animator, new EnemyAnimationState())
        {
        }

        protected override void InitHashes()
        {
            _hashes.Add(EnemyAnimationState.AttackState);
        }
    }
}
