/*
 * Computes the Animator hashes for the idle and move parameters; the static properties stay zero
 * until an instance is constructed.
 */
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class CharacterAnimationState : AnimationState
    {
        public CharacterAnimationState()
        {
            IdleState = Animator.StringToHash("IdleState");
            MoveState = Animator.StringToHash("MoveState");
        }

        public static int IdleState { get; private set; }
        public static int MoveState { get; private set; }
    }
}
