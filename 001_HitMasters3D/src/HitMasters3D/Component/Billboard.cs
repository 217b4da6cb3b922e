/*
 * Keeps this object turned toward the main camera, which is cached once in Awake.
 */
using UnityEngine;

namespace HitMasters3D.Component
{
    public class Billboard : MonoBehaviour
    {
        private Transform _transform;
        private Transform _cameraTransform;

        private void Awake()
        {
            _transform = transform;
            _cameraTransform = Camera.main.transform;
        }
        
        /// <summary>
        /// LateUpdate runs after the frame's Update movement, so the facing uses that frame's final
        /// positions.
        /// </summary>
        private void LateUpdate()
        {
            _transform.LookAt(_cameraTransform);
        }
    }
}
