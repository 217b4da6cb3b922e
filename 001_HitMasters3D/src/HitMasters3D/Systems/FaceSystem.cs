/*
 * Holds a skinned mesh renderer and the index of its face material, with SetFace taking one of the
 * FaceType expressions.
 */
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public class FaceSystem
    {
        private SkinnedMeshRenderer _skinnedMeshRenderer;
        private CharacterData.CharacterName _characterName;
        private int _faceMaterialIndex;

        public FaceSystem(SkinnedMeshRenderer renderer, int faceMaterialIndex)
        {
            _skinnedMeshRenderer = renderer;
            _faceMaterialIndex = faceMaterialIndex;
        }
        
        public enum FaceType
        {
            /// <summary>
            /// None and Default both take the default value 0, so they are the same enum value and
            /// compare equal.
            /// </summary>
            None = default,
            Default = default,
            Hit,
            Bruise,
            Died
        }

        public void SetFace(FaceType type)
        {
            
        }

    }
}
