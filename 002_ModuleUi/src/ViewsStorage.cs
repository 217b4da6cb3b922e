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
    }
}
