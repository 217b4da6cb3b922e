/*
 * Keeps a grounded flag for an enemy's transform: each UpdateLocal call overwrites IsGrounded with
 * the private Grounded check, so reads between updates see the last computed value.
 */
using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class GroundingCheckSystem
    {
        public bool IsGrounded { get; private set; }
        
        private readonly Transform _transform;

        public GroundingCheckSystem(EnemyPresenter enemy)
        {
            _transform = enemy.transform;
        }
        
        public void UpdateLocal(float deltaTime)
        {
            IsGrounded = Grounded();
        }

        private bool Grounded()
        {
            return default;
        }
    }
}
