/*
 * Each frame, casts a ray along the object's forward for distance units, 100 by default, and
 * records the transform of every collider it passes that carries a BodyPart. The Contains check
 * keeps each transform listed once; entries are only added here, never removed.
 */
using System.Collections.Generic;
using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Infra
{
    /// <summary>
    /// Collects the body parts its ray, along its forward, has passed through.
    /// </summary>
    public class ShootRayChecker : MonoBehaviour
    {
        [SerializeField] private float distance = 100f;

        public List<Transform> potentialtargets = new List<Transform>();

        private void Update()
        {
            foreach (RaycastHit hit in Physics.RaycastAll(transform.position, transform.forward, distance))
            {
                Transform target = hit.collider.transform;

                if (hit.collider.GetComponent<BodyPart>() != null && !potentialtargets.Contains(target))
                    potentialtargets.Add(target);
            }
        }
    }
}
