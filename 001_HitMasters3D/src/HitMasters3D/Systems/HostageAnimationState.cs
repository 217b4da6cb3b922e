/*
 * Holds the Animator hash of the hostage's Wave parameter in a static property that each
 * construction sets again.
 */
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class HostageAnimationState : AnimationState
    {
        public HostageAnimationState()
        {
            Wave = Animator.StringToHash("Wave");
        }

        public static int Wave { get; private set; }
    }
}
