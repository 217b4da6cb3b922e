using HitMasters.Components;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// Keeps a weapon model shown in the shop still: its physics and its throwing stay off.
    /// </summary>
    public class PresentationModelConfigurator : MonoBehaviour, IModelComponentConfigurator
    {
        private bool _configured;

        /// <summary>
        /// Answers false when the model was already configured.
        /// </summary>
        public bool InitComponent()
        {
            if (_configured)
                return false;

            foreach (var body in GetComponentsInChildren<Rigidbody>())
                body.isKinematic = true;
            foreach (var collider in GetComponentsInChildren<Collider>())
                collider.enabled = false;
            var throwingObject = GetComponent<ThrowingObjectPresenter>();
            if (throwingObject != null)
                throwingObject.enabled = false;

            _configured = true;
            return true;
        }
    }
}
