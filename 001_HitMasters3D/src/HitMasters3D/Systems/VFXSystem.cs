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

        public void PlayHitVFX(Vector3 position)
        {
        }

        public void PlayHitKillVFX(Vector3 position)
        {
        }
    }
}
