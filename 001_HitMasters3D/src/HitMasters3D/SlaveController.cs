using UnityEngine;

namespace HitMasters3D
{
    /// <summary>
    /// Sits on the ragdoll skeleton. As a slave it copies the master's animated pose every frame;
    /// released, physics moves it.
    /// </summary>
    public class SlaveController : MonoBehaviour
    {
        [SerializeField] private MasterController master = null;

        private Transform[] _slaveBones = new Transform[0];
        private Transform[] _masterBones = new Transform[0];

        private void Awake()
        {
            if (!master)
                return;

            // Both skeletons share one hierarchy, so their bones match index for index.
            _slaveBones = GetComponentsInChildren<Transform>();
            _masterBones = master.GetComponentsInChildren<Transform>();
        }

        public void SwitchSlaveState(bool value)
        {
            enabled = value;
        }

        private void LateUpdate()
        {
            for (int i = 0; i < Mathf.Min(_slaveBones.Length, _masterBones.Length); i++)
            {
                _slaveBones[i].localPosition = _masterBones[i].localPosition;
                _slaveBones[i].localRotation = _masterBones[i].localRotation;
            }
        }
    }
}
