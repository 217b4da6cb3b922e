using Cinemachine;
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using HitMasters3D.Systems;
using UnityEngine;

namespace Controller.Player
{
    /// <summary>
    /// The player's run: Run sets it going along the level's path (serialized here) at its speed.
    /// At a stop point it waits until the platform active there is cleared, then runs on; with no
    /// active platform it runs straight on. It ends at the path's end. Footsteps sound while it
    /// moves.
    /// </summary>
    public class Movement : MonoBehaviour
    {
        [SerializeField] private CinemachinePath path;
        [SerializeField] private float speed = 4f;

        private PathMovementSystem _pathMovementSystem;
        private PlatformPresenter _awaitedPlatform;

        public States MovementState { get; set; }

        private void Awake()
        {
            _pathMovementSystem = new PathMovementSystem(path, transform, speed);
            _pathMovementSystem.StopPointReached += OnStopPointReached;
            _pathMovementSystem.MovementStarted += OnMovementStarted;
            _pathMovementSystem.MovementStopped += OnMovementStopped;
        }

        private void Update()
        {
            if (MovementState != States.Run)
                return;

            // A stop point is left once the platform awaited there is cleared (or gone).
            if (_pathMovementSystem.IsStopped && !_pathMovementSystem.IsFinished
                && (!_awaitedPlatform || _awaitedPlatform.IsDied))
                _pathMovementSystem.Continue();

            _pathMovementSystem.UpdateLocal(Time.deltaTime);
        }

        private void OnStopPointReached(PathWayPointInfo point)
        {
            _awaitedPlatform = PlatformsManager.Instance ? PlatformsManager.Instance.ActivePlatform : null;
        }

        private void OnMovementStarted()
        {
            if (SFXManager.Instance)
                SFXManager.Instance.PlayFootStepsContinuously();
        }

        private void OnMovementStopped()
        {
            if (SFXManager.Instance)
                SFXManager.Instance.StopPlayingFootSteps();
        }
    }
}
