using UnityEngine;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Animation system for the player, using CharacterAnimationState hashes.
    /// </summary>
    public class CharacterAnimationSystem : AnimationSystem<CharacterAnimationState>
    {
        protected override void InitHashes()
        {
        }
    }
}
