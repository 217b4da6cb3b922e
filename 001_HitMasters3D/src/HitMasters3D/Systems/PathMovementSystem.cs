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
        /// Standing at a stop point until Continue is called.
        /// </summary>
        public bool IsStopped => _movementStopped;

        /// <summary>
        /// The last waypoint is reached: the movement has stopped for good.
        /// </summary>
        public bool IsFinished => _currentPointIndex >= _path.m_Waypoints.Length - 1;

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

        /// <summary>
        /// The path's waypoint settings come from its WayPointsCinemachinePathExtraInfo.
        /// </summary>
        public PathMovementSystem(CinemachinePath path, Transform transform, float speed)
        {
            _path = path;
            _wayPointExtraInfo = path.GetComponent<WayPointsCinemachinePathExtraInfo>();
            _pathWorldPosition = path.transform.position;
            _transform = transform;
            Speed = speed;
            _speedMultiplier = 1f;
        }

        /// <summary>
        /// Moves on until a stop point is reached; there the movement stays stopped until Continue.
        /// </summary>
        public void UpdateLocal(float deltaTime)
        {
            if (_movementStopped)
                return;

            if (!_movementStarted)
            {
                _movementStarted = true;
                MovementStarted?.Invoke();
            }

            Move(deltaTime, _speedMultiplier);
        }

        /// <summary>
        /// Leaves the stop point: the next UpdateLocal raises MovementStarted and moves on.
        /// </summary>
        public void Continue()
        {
            _movementStopped = false;
            _movementStarted = false;
        }

        private void StopMovement(PathWayPointInfo pointInfo)
        {
            _movementStopped = true;
            _activePoint = pointInfo;
            _activePointIndex = _currentPointIndex;

            StopPointReached?.Invoke(pointInfo);
            MovementStopped?.Invoke();
        }

        /// <summary>
        /// _position is the distance travelled; each waypoint passed may change the speed
        /// multiplier or stop the movement.
        /// </summary>
        private void Move(float deltaTime, float speedMultiplier)
        {
            _position += Speed * speedMultiplier * deltaTime;

            var pathPosition = GetPosition(_position);
            SetPosition(pathPosition);

            // In path units the whole part of a position is the waypoint last passed.
            var passedPointIndex = Mathf.FloorToInt(_path.ToNativePathUnits(pathPosition, m_PositionUnits));
            while (_currentPointIndex < passedPointIndex)
            {
                _currentPointIndex++;

                var pointInfo = _wayPointExtraInfo ? _wayPointExtraInfo.GetPointData(_path.m_Waypoints[_currentPointIndex]) : null;
                if (pointInfo == null)
                    continue;

                if (pointInfo.speedUp)
                    _speedMultiplier = pointInfo.speedMultiplier;

                if (pointInfo.stop)
                {
                    StopMovement(pointInfo);
                    return;
                }
            }

            if (IsFinished)
            {
                _movementStopped = true;
                MovementStopped?.Invoke();
            }
        }

        private void SetPosition(float position)
        {
            _transform.position = _path.EvaluatePositionAtUnit(position, m_PositionUnits);
        }

        /// <summary>
        /// The path position, in m_PositionUnits, that lies the given distance from the path's start.
        /// </summary>
        private float GetPosition(float distanceAlongPath)
        {
            switch (m_PositionUnits)
            {
                case CinemachinePathBase.PositionUnits.PathUnits:
                    return _path.ToNativePathUnits(distanceAlongPath, CinemachinePathBase.PositionUnits.Distance);
                case CinemachinePathBase.PositionUnits.Normalized:
                    return distanceAlongPath / _path.PathLength;
                default:
                    return distanceAlongPath;
            }
        }
    }
}
