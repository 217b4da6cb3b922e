/*
 * Turns a transform about the vertical axis toward the mean position of its target transforms.
 * Callers add targets one at a time or remove a batch, then call UpdateLocal each frame with the
 * elapsed time; it averages the live targets, drops the vertical part of the direction and slerps
 * the current rotation partway toward it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class AlignmentSystem
    {
        public List<Transform> Targets { get; set; } = new();

        private Transform _transform;
        private Vector3 _startRotation;
        private Bounds _boundsToDraw;

        public AlignmentSystem(Transform transform)
        {
            _transform = transform;
            _startRotation = transform.rotation.eulerAngles;
        }

        public void UpdateLocal(float deltaTime)
        {
            if (Targets.Count == 0)
                return;

            var lookPoint = default(Vector3);
            var count = 0;
            foreach (var target in Targets)
            {
                // Null and destroyed targets count for nothing.
                if (!target)
                    continue;

                lookPoint += target.position;
                count++;
            }

            if (count == 0)
                return;

            // Example: live targets at (0,0,0) and (4,0,2) give a look point of (2,0,1).
            var point = lookPoint / count;

            var direction = (point - _transform.position).normalized; 
            direction.y = 0f; 
            

            var targetRotation = Quaternion.LookRotation(direction, Vector3.up); 
            
            // The blend fraction is deltaTime times ALIGN_SPEED; Slerp clamps it, so a fraction of
            // 1 or more snaps straight to the target rotation.
            _transform.rotation = Quaternion.Slerp(
                _transform.rotation,  
                targetRotation,    
                deltaTime * Constants.Character.ALIGN_SPEED
            );
        }

        public void AddTarget(Transform target)
        {
            Targets.Add(target);
        }

        public void RemoveTargets(Transform[] targets)
        {
            Targets.RemoveAll(target => { return targets.Contains(target); });
        }
    }
}
