using HitMasters3D.Systems;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// A captive the player must not hit: it turns to the player and waves for help.
    /// </summary>
    public class HostagePresenter : CharacterPresenter
    {
        public HostageStateMachine HostageStateMachine { get; private set; }
        public HostageAnimationSystem HostageAnimationSystem { get; private set; }

        public void Init(PlayerPresenter player)
        {
            Init();

            HostageStateMachine = new HostageStateMachine(this);
            HostageAnimationSystem = new HostageAnimationSystem(animator);
            HostageAnimationSystem.SetBoolState(HostageAnimationState.Wave, true);
            MovementSystem.FaceToTarget(player.transform);

            Activate();
        }
    }
}
