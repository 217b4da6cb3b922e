/*
 * Moves a character with a NavMeshAgent and turns it toward targets about the vertical axis only.
 * Every method does nothing when no agent was given, since the turned transform comes from the
 * agent.
 */
using UnityEngine.AI;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class MovementSystem
    {
        protected readonly NavMeshAgent _agent;

        private readonly Transform _objectToRotate;

        /// <summary>
        /// A character without an agent neither moves nor turns.
        /// </summary>
        public MovementSystem(NavMeshAgent agent)
        {
            _agent = agent;
            _objectToRotate = agent ? agent.transform : null;
        }

        public float Speed
        {
            set
            {
                if (_agent)
                    _agent.speed = value;
            }
        }

        public void MoveToTarget(Transform target)
        {
            if (!_agent)
                return;

            // This clears a halt left by Stop; the agent stays halted until isStopped is false.
            _agent.isStopped = false;
            _agent.SetDestination(target.position);
        }

        public void Stop()
        {
            if (_agent)
                _agent.isStopped = true;
        }

        public void FaceToTarget(Transform target)
        {
            if (!_objectToRotate)
                return;

            var direction = target.position - _objectToRotate.position;
            // A target at the very same spot gives no direction to look along, so the rotation is
            // kept.
            if (direction == Vector3.zero)
                return;

            var targetRotation = Quaternion.LookRotation(direction, Vector3.up).eulerAngles;
            _objectToRotate.rotation = FaceRotation(_objectToRotate.rotation.eulerAngles, targetRotation);
        }

        /// <summary>
        /// Only yaw follows the target. A target 2 units above and 2 ahead gives a look pitch of
        /// -45 degrees, but x and z keep their current values, so the character stays upright.
        /// </summary>
        private static Quaternion FaceRotation(Vector3 currentRotation, Vector3 targetRotation)
            => Quaternion.Euler(currentRotation.x, targetRotation.y, currentRotation.z);
    }
}
