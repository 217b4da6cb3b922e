/*
 * Enemy attack state that fires the weapon on entry when allowed and, from the shoot callback,
 * switches to chasing.
 */
namespace HitMasters3D.Systems
{
    public partial class AttackState : State<EnemyStateMachine>
    {
        public override void Begin()
        {
            if (_canAttack)
            {
                StateMachine.Target.Weapon.Shoot(() => StateMachine.TransitionTo<ChaseState>(state => state.DoChase()));
            }
        }

        public override void Stop()
        {
            // Cleared so a later Begin skips shooting until something sets it again.
            _canAttack = false;
        }
    }
}
