/*
 * Asset holding header and body texts for each dialog type, loaded from Resources by
 * UiScreenManager.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Module.Ui
{
    public class DialogScreenSettings : ScriptableObject
    {
        /// <summary>
        /// Resources path of the settings asset.
        /// </summary>
        public static readonly string AssetPath = UiConstants.FolderScriptables;

        [Serializable]
        public class Data
        {
            public DialogScreenType type;
            public string headerText = string.Empty;
            public string bodyText = string.Empty;
        }

        [SerializeField]
        private Data[] dialogSettings = null;

        public Data FindSettings(DialogScreenType type)
        {
            // Returns the first entry with the given type, so any later duplicates are ignored, or
            // null when none matches.
            return dialogSettings.FirstOrDefault(item => item.type == type);
        }
    }
}
