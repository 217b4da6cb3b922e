using System;
using UnityEngine;

namespace Module.Ui
{
    /// <summary>
    /// One asset instance is expected; AssetPath gives its location relative to a resources folder.
    /// </summary>
    [CreateAssetMenu(menuName = "Storage/UI Views Storage", fileName = "Views Storage")]
    public class ViewsStorage : ScriptableObject
    {
        public static readonly string AssetPath = "Configuration/Views Storage";
        public AnimatedScreen[] animatorScreens;

        /// <summary>
        /// The screen prefab whose ScreenKey is key; null when none is stored.
        /// </summary>
        public AnimatedScreen GetScreen(string key)
        {
            return Array.Find(animatorScreens, screen => screen.ScreenKey == key);
        }
    }
}
