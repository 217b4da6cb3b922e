/*
 * Drives the player's Animator through AnimationSystem, registering the Idle, SpecialIdle, Move
 * and Throw hashes from PlayerAnimationState; the class is also an ITickable from Timers.
 */
using static HitMasters3D.Systems.PlayerAnimationState;
using Timers;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class PlayerAnimationSystem : AnimationSystem<PlayerAnimationState>, ITickable
    {
        public PlayerAnimationSystem(Animator animator) : base(animator, new PlayerAnimationState())
        {
        }

        protected override void InitHashes()
        {
            _hashes.Add(Idle);
            _hashes.Add(SpecialIdle);
            _hashes.Add(Move);
            _hashes.Add(Throw);
        }
    }
}
