/*
 * Creates a shake system for this object's transform on Awake, shares it statically, and advances
 * it after each frame's updates by the frame's delta time.
 */
using HitMasters3D.Systems;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public class CameraPresenter : MonoBehaviour
    {
        public static ShakeSystem ShakeSystem { get; private set; }
        
        private void Awake()
        {
            ShakeSystem = new ShakeSystem(transform);
        }

        private void LateUpdate()
        {
            ShakeSystem.UpdateLocal(Time.deltaTime);
        }
    }
}
