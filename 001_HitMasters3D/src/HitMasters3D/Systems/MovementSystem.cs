using UnityEngine.AI;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class MovementSystem
    {
        protected readonly NavMeshAgent _agent;

        private readonly Transform _objectToRotate;

        public void MoveToTarget(Transform target)
        {
        }

        public void Stop()
        {
        }

        public void FaceToTarget(Transform target)
        {
        }

        /// <summary>
        /// Yaw only: current (10,30,5) with target (0,90,0) gives (10,90,5).
        /// </summary>
        private static Quaternion FaceRotation(Vector3 currentRotation, Vector3 targetRotation)
            => Quaternion.Euler(currentRotation.x, targetRotation.y, currentRotation.z);
    }
}
