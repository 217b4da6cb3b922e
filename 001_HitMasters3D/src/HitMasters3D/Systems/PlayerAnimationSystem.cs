using static HitMasters3D.Systems.PlayerAnimationState;
using Timers;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Unlike HostageAnimationSystem, this one also implements ITickable.
    /// </summary>
    public class PlayerAnimationSystem : AnimationSystem<PlayerAnimationState>, ITickable
    {
        protected override void InitHashes()
        {
        }
    }
}
