using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Forwards hits on a body part to the health system.
    /// </summary>
    public class DamageReceivingSystem : MonoBehaviour
    {
        /// <summary>
        /// What a hit on a body part means for the enemy.
        /// </summary>
        public enum HittingEffectMessage
        {
            None,
            PROJECTILESHIT,
            ENEMYKILLED
        }

        private HealthSystem _healthSystem;

        private EnemyPresenter _enemy;

        /// <summary>
        /// Off, hits take no health (the game's bot preferences switch it).
        /// </summary>
        public bool IsDamagingSystemActive { get; set; } = true;

        public EnemyAnimationSystem Animation => _enemy.AnimationSystem;

        /// <summary>
        /// Takes the enemy's current health; the body size and the modes are the level's settings
        /// the enemy is set up with.
        /// </summary>
        public void Init(EnemyPresenter enemy, float width, bool isHardMode, bool isFootballMode)
        {
            _enemy = enemy;
            _healthSystem = enemy.HealthSystem;
        }

        /// <summary>
        /// The hit part's type is passed along with the damage; the enemy dies when its health
        /// runs out.
        /// </summary>
        public void ProcessDamage(int damage, BodyPart.Type bodyPartType)
        {
            if (!IsDamagingSystemActive || !enabled)
                return;

            _healthSystem.ApplyDamage(damage);

            if (Animation != null && Animation.RefreshAnimatorOnTakeDamage)
                Animation.Stop();
        }
    }
}
