/*
 * Enemy chase state: entry makes damage refresh the animator and sets path-agent speed to the
 * enemy's move speed; exit stops any chase coroutine and the agent.
 */
using Timers;
using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public partial class ChaseState : State<EnemyStateMachine>, ITickable
    {
        public override void Begin()
        {
            StateMachine.Target.HitController.Animation.RefreshAnimatorOnTakeDamage = true;
            _pathAgent.Speed = StateMachine.Target.MoveSpeed;
        }

        public override void Stop()
        {
            if (_chasing != null)
                StateMachine.Target.StopCoroutine(_chasing);
            // Nulling lets a repeated Stop skip StopCoroutine.
            _chasing = null;
            _pathAgent.Stop();
        }
    }
}
