using HitMasters3D.Manager;
using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// The activated enemy turns to the player and chases it into attack range.
    /// </summary>
    public class SeekAndDestroyState : State<EnemyStateMachine>
    {
        private readonly EnemyPresenter _enemy;

        public SeekAndDestroyState(EnemyPresenter enemy)
        {
            _enemy = enemy;
        }

        public override void Begin()
        {
            base.Begin();
            _enemy.MovementSystem.FaceToTarget(GameManager.PlayerTransform);
            StateMachine.TransitionTo<ChaseState>(state => state.DoChase());
        }
    }
}
