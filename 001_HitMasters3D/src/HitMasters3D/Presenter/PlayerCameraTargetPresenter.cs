using System.Collections.Generic;
using System.Linq;
using HitMasters3D.Systems;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// The point the player's camera follows; it turns toward the targets it is given.
    /// </summary>
    public class PlayerCameraTargetPresenter : MonoBehaviour
    {
        private readonly List<IPlatformTarget> _targets = new List<IPlatformTarget>();
        private AlignmentSystem _alignmentSystem;

        private void Awake()
        {
            _alignmentSystem = new AlignmentSystem(transform);
        }

        private void LateUpdate()
        {
            _alignmentSystem.UpdateLocal(Time.deltaTime);
        }

        public void AddTarget(IPlatformTarget target)
        {
            if (!_targets.Contains(target))
                _targets.Add(target);
        }

        public void RemoveTarget(IPlatformTarget target)
        {
            _targets.Remove(target);
        }

        /// <summary>
        /// Turns toward the targets that are still standing and not yet attacked.
        /// </summary>
        public void ApplyNonIsAttackedTargets()
        {
            _alignmentSystem.Targets = _targets
                .Where(target => !target.IsTargeted && !target.IsDestroying && target.Transform != null)
                .Select(target => target.Transform)
                .ToList();
        }
    }
}
