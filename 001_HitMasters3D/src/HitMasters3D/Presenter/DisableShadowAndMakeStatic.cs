/*
 * On Awake, in play mode and in the editor alike, it turns the renderer off, removes this
 * component and then restores the renderer's earlier enabled state.
 */
using UnityEngine;

namespace HitMasters3D.Presenter
{
    [ExecuteInEditMode]
    public class DisableShadowAndMakeStatic : MonoBehaviour
    {
        private void Awake()
        {
            var renderer = GetComponent<Renderer>();
            var rendererIsEnabled = renderer.enabled;
            renderer.enabled = false;
            if (Application.isPlaying)
            {
                // Destroy is the call used during play, and DestroyImmediate in edit mode.
                Destroy(GetComponent<DisableShadowAndMakeStatic>());
            }
            else
            {
                DestroyImmediate(GetComponent<DisableShadowAndMakeStatic>());
            }

            renderer.enabled = rendererIsEnabled;
        }
    }
}
