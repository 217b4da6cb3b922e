using System.Collections;
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public partial class ChaseState
    {
        /// <summary>
        /// Close enough to strike: the strike's sphere reaches up to 3 units ahead of the enemy.
        /// </summary>
        public const float AttackDistance = 2.5f;

        private Coroutine _chasing;

        private MovementSystem _pathAgent => StateMachine.Target.MovementSystem;

        /// <summary>
        /// Runs to the player until it is within AttackDistance, then attacks.
        /// </summary>
        public void DoChase()
        {
            _chasing = StateMachine.Target.StartCoroutine(Chasing(StateMachine.Target));
        }

        private IEnumerator Chasing(EnemyPresenter enemy)
        {
            var player = GameManager.PlayerTransform;

            while (Vector3.Distance(enemy.transform.position, player.position) > AttackDistance)
            {
                _pathAgent.MoveToTarget(player);
                yield return null;
            }

            _chasing = null;
            _pathAgent.FaceToTarget(player);
            StateMachine.TransitionTo<AttackState>(null);
        }
    }
}
