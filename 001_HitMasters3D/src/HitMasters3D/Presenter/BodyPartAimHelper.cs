/*
 * Returns the point on an assigned collider nearest to a given point, using Collider.ClosestPoint;
 * SetCollider replaces the serialized collider at runtime.
 */
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public class BodyPartAimHelper:MonoBehaviour
    {
        [field : SerializeField]
        public Collider BodyPartCollider { get; private set; }

        public Vector3 GetClosestPoint(Vector3 inputPoint)
        {
           return BodyPartCollider.ClosestPoint(inputPoint);
        }

        public void SetCollider(Collider collider)
        {
            BodyPartCollider = collider;
        }
    }
}
