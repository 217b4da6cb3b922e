namespace HitMasters3D.Systems
{
    /// <summary>
    /// The enemy stands still until it is activated.
    /// </summary>
    public class IdleState : State<EnemyStateMachine>
    {
        public override void Begin()
        {
            base.Begin();
            StateMachine.Target.MovementSystem.Stop();
        }
    }
}
