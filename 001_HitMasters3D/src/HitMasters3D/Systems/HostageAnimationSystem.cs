/*
 * Drives a hostage's Animator through AnimationSystem, registering the Wave hash as the only entry
 * in its hash list.
 */
using static HitMasters3D.Systems.HostageAnimationState;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class HostageAnimationSystem : AnimationSystem<HostageAnimationState>
    {
        public HostageAnimationSystem(Animator animator) : base(animator, new HostageAnimationState())
        {
        }

        protected override void InitHashes()
        {
            _hashes.Add(Wave);
        }
    }
}
