using static HitMasters3D.Model.CharacterData;
using System.Collections.Generic;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class HostageEmojiSystem
    {
        public enum EmojiType
        {
            /// <summary>
            /// None is zero, so a default EmojiType means no emoji.
            /// </summary>
            None = 0,
            Help,
            Saved
        }

        private CharacterName _characterName;
        private Dictionary<EmojiType, RectTransform> _roots;

        /// <summary>
        /// Shows the root of the type and hides the others; None hides them all.
        /// </summary>
        public void SetEmoji(EmojiType type)
        {
            foreach (var root in _roots)
                root.Value.gameObject.SetActive(root.Key == type);
        }
    }
}
