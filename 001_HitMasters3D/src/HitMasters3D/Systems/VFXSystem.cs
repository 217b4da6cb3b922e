/*
 * Shows hit effects. SpawnHitParticle moves the single ParticleSystem given to the constructor to
 * the hit position and plays it there, and it does nothing when no system was given.
 */
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class VFXSystem
    {
        private ParticleSystem _hitVFX;
        private ParticleSystem _hitKillVFX;

        public VFXSystem(ParticleSystem hitVFX)
        {
            _hitVFX = hitVFX;
        }

        /// <summary>
        /// An effect the game did not assign is skipped.
        /// </summary>
        public void SpawnHitParticle(Vector3 position)
        {
            if (!_hitVFX)
                return;

            _hitVFX.transform.position = position;
            _hitVFX.Play();
        }

        public void PlayHitKillVFX(Vector3 position)
        {
        }
    }
}
