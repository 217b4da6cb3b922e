using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class GroundingCheckSystem
    {
        /// <summary>
        /// Refreshed only by UpdateLocal, so reads in between return the last result.
        /// </summary>
        public bool IsGrounded { get; private set; }
        
        private readonly Transform _transform;
        private readonly float _groundingDistance;
        private readonly int _groundMask;

        public GroundingCheckSystem(EnemyPresenter enemy, float groundingDistance = 0.2f, int groundMask = Physics.DefaultRaycastLayers)
        {
            _transform = enemy.transform;
            _groundingDistance = groundingDistance;
            _groundMask = groundMask;
        }
        
        public void UpdateLocal(float deltaTime)
        {
            IsGrounded = Grounded();
        }

        /// <summary>
        /// The ray starts a little above the feet, so ground touching them is found too.
        /// </summary>
        private bool Grounded()
        {
            const float rayLift = 0.1f;

            return Physics.Raycast(_transform.position + Vector3.up * rayLift, Vector3.down, _groundingDistance + rayLift, _groundMask);
        }
    }
}
