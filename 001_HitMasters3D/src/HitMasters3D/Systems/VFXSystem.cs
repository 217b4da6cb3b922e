using UnityEngine;

namespace HitMasters3D.Systems
{
    public class VFXSystem
    {
        /// <summary>
        /// Separate effects for a plain hit and a killing hit.
        /// </summary>
        private ParticleSystem _hitVFX;
        private ParticleSystem _hitKillVFX;

        public VFXSystem(ParticleSystem hitVFX, ParticleSystem hitKillVFX)
        {
            _hitVFX = hitVFX;
            _hitKillVFX = hitKillVFX;
        }

        public void SpawnHitParticle(Vector3 position)
        {
            Play(_hitVFX, position);
        }

        public void PlayHitKillVFX(Vector3 position)
        {
            Play(_hitKillVFX, position);
        }

        /// <summary>
        /// An effect the game did not assign is skipped.
        /// </summary>
        private static void Play(ParticleSystem effect, Vector3 position)
        {
            if (!effect)
                return;

            effect.transform.position = position;
            effect.Play();
        }
    }
}
