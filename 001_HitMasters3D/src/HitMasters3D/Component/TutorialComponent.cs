/*
 * Holds this UI element on the screen point of the configured tutorial target, and makes it the
 * first sibling so the other siblings draw over it. Execution order -300 runs its Awake, which
 * reads the target from the global config, ahead of scripts with later order.
 */
using HitMasters3D.Configs;
using UnityEngine;

namespace HitMasters3D.Component
{
    [DefaultExecutionOrder(-300)]
    public class TutorialComponent : MonoBehaviour
    {
        private Camera _camera;
        private RectTransform _rectTransform;
        private Transform _targetTransform;

        private void Awake()
        {
            _camera = Camera.main;
            _rectTransform = transform as RectTransform;
            _targetTransform = Global.Instance.Config.TutorialComponentTarget.transform;
        }

        private void Start()
        {
            // Moving it to first sibling puts it under the rest of its parent's children in the
            // draw order.
            transform.SetAsFirstSibling();
        }

        private void LateUpdate()
        {
            var t = transform;
            // A lerp factor of 1 returns the target point itself, so the element snaps to the
            // target each frame with no smoothing.
            t.position = Vector3.Lerp(t.position, _camera.WorldToScreenPoint(_targetTransform.position), 1f);
        }
    }
}
