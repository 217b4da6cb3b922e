/*
 * Static utilities: a lazily cached main camera and a Transform extension that destroys every
 * child.
 */
using Module.Ui;
using UnityEngine;

namespace HitMasters3D
{
    public static class Helpers
    {
        /// <summary>
        /// Camera.main is queried only while the cached field is null.
        /// </summary>
        public static Camera MainCamera => _mainCamera ??= Camera.main;

        private static Camera _mainCamera;

        public static void DestroyChildren(this Transform transform)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
                Object.Destroy(transform.GetChild(i).gameObject);
        }
    }
}
