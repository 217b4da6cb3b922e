/*
 * Gives access to the Image that a level mark is required to have.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HitMasters3D.Component
{
    [RequireComponent(typeof(Image))]
    public class LevelMark : MonoBehaviour
    {
        /// <summary>
        /// Calls GetComponent on every read.
        /// </summary>
        public Image Image => GetComponent<Image>();
    }
}
