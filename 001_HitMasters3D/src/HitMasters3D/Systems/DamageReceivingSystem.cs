using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Forwards hits on a body part to the health system.
    /// </summary>
    public class DamageReceivingSystem
    {
        private HealthSystem _healthSystem;

        /// <summary>
        /// Only the body part type is passed, with no damage amount.
        /// </summary>
        public void TakeDamage(BodyPart.Type bodyPartType)
        {
        }
    }
}
