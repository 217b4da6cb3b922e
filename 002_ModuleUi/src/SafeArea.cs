/*
 * Unity component that keeps a serialized RectTransform reference set in the inspector.
 */
using UnityEngine;

namespace Module.Ui
{
    public sealed class SafeArea : MonoBehaviour
    {
        [SerializeField] private RectTransform _safeArea = null;

        private void Awake()
        {

        }
    }
}
