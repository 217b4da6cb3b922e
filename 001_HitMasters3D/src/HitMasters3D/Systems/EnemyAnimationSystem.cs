using UnityEngine;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Animation system for enemies, using EnemyAnimationState hashes.
    /// </summary>
    public class EnemyAnimationSystem : AnimationSystem<EnemyAnimationState>
    {
        protected override void InitHashes()
        {
        }
    }
}
