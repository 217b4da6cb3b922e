using Cinemachine;
using System;
using UnityEngine;
using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    public class PathMovementSystem
    {
        public event Action<PathWayPointInfo> StopPointReached;
        public event Action MovementStarted;
        public event Action MovementStopped;

        public float Speed { get; private set; }

        /// <summary>
        /// PathUnits counts waypoints, so 1.5 lies halfway between the second and third waypoints
        /// rather than 1.5 world units along.
        /// </summary>
        public CinemachinePathBase.PositionUnits m_PositionUnits = CinemachinePathBase.PositionUnits.PathUnits;

        private readonly CinemachinePath _path;
        private readonly WayPointsCinemachinePathExtraInfo _wayPointExtraInfo;
        private readonly Vector3 _pathWorldPosition;
        private readonly Transform _transform;

        private float _speedMultiplier;
        private int _currentPointIndex = 0;
        private float _position;
        private PathWayPointInfo _activePoint;

        private bool _movementStarted;
        private bool _movementStopped;
        private int _activePointIndex = 0;

        public void UpdateLocal(float deltaTime)
        {
        }

        private void StopMovement(PathWayPointInfo pointInfo)
        {
        }

        private void Move(float deltaTime, float speedMultiplier)
        {
        }

        private void SetPosition(float position)
        {
        }

        private float GetPosition(float distanceAlongPath)
        {
            return default;
        }
    }
}
