/*
 * Character animator wrapper: the base call creates a CharacterAnimationState, filling the idle
 * and move hashes that InitHashes then registers for Stop.
 */
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class CharacterAnimationSystem : AnimationSystem<CharacterAnimationState>
    {
        public CharacterAnimationSystem(Animator animator) : base(animator, new CharacterAnimationState())
        {
        }

        /// <summary>
        /// Sets an integer parameter by its name, not by hash.
        /// </summary>
        public void SetParameterValue(string name, int value)
        {
            if (_animator)
                _animator.SetInteger(name, value);
        }

        protected override void InitHashes()
        {
            _hashes.Add(CharacterAnimationState.IdleState);
            _hashes.Add(CharacterAnimationState.MoveState);
        }
    }
}
