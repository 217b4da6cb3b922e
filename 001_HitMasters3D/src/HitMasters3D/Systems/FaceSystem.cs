using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class FaceSystem
    {
        private SkinnedMeshRenderer _skinnedMeshRenderer;
        private CharacterData.CharacterName _characterName;
        private int _faceMaterialIndex;

        public FaceSystem(SkinnedMeshRenderer renderer, int faceMaterialIndex, CharacterData.CharacterName characterName = CharacterData.CharacterName.None)
        {
            _skinnedMeshRenderer = renderer;
            _faceMaterialIndex = faceMaterialIndex;
            _characterName = characterName;
        }
        
        /// <summary>
        /// None and Default share the value 0, so Hit is 1, Bruise 2 and Died 3.
        /// </summary>
        public enum FaceType
        {
            None = default,
            Default = default,
            Hit,
            Bruise,
            Died
        }

        /// <summary>
        /// Picks the face for a type; None and Default cannot be told apart.
        /// </summary>
        public void SetFace(FaceType type)
        {
            var faces = FacesOf(ConfigDataSO<CharactersConfigData>.Instance?.Data?.CharacterData?.faces);
            if (faces == null || (int)type >= faces.Length || !_skinnedMeshRenderer)
                return;

            // Renderer.materials hands out a copy, so the changed array is assigned back.
            var materials = _skinnedMeshRenderer.materials;
            materials[_faceMaterialIndex] = faces[(int)type];
            _skinnedMeshRenderer.materials = materials;
        }

        /// <summary>
        /// The character's faces, indexed by FaceType; None for a character without faces.
        /// </summary>
        private Material[] FacesOf(Faces faces)
        {
            if (faces == null)
                return null;

            switch (_characterName)
            {
                case CharacterData.CharacterName.EnemyDefault: return faces.enemyDefault;
                case CharacterData.CharacterName.EnemyPirat: return faces.enemyPirat;
                case CharacterData.CharacterName.EnemyPunk: return faces.enemyPunk;
                case CharacterData.CharacterName.HostageBoy: return faces.hostageBoy;
                case CharacterData.CharacterName.HostageGirl: return faces.hostageGirl;
                default: return null;
            }
        }

    }
}
