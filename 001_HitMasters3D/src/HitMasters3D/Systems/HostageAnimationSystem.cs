using static HitMasters3D.Systems.HostageAnimationState;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Ties the shared animation system to HostageAnimationState, whose static members are imported
    /// above.
    /// </summary>
    public class HostageAnimationSystem : AnimationSystem<HostageAnimationState>
    {
        protected override void InitHashes()
        {
        }
    }
}
