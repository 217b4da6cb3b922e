/*
 * Computes the attack parameter hash; the static AttackState stays zero until an instance is
 * constructed.
 */
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class EnemyAnimationState : AnimationState
    {
        public EnemyAnimationState()
        {
            AttackState = Animator.StringToHash("AttackState");
        }

        public static int AttackState { get; private set; }
    }
}
