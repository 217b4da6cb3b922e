/*
 * Holds one shared relay for body-part hits. OnBodyPartHit stores the character first and only
 * then raises BodyPartHit, so a handler reading Character sees the one just hit. The character is
 * not passed in the event itself, and it stays set to the last one hit after the call.
 */
using System;
using HitMasters3D.Presenter;
using UnityEngine;

namespace HitMasters3D.Gameplay
{
    public class GameplayController
    {
        /// <summary>
        /// Relays the hits on the body parts of the character that is being played.
        /// </summary>
        public class BodyPartsController
        {
            public event Action<BodyPart.Type, Vector3, BodyPart.Person> BodyPartHit;

            public CharacterPresenter Character { get; private set; }

            public void OnBodyPartHit(CharacterPresenter character, BodyPart.Type type, Vector3 position, BodyPart.Person person)
            {
                Character = character;
                BodyPartHit?.Invoke(type, position, person);
            }
        }

        public static GameplayController Instance { get; } = new GameplayController();

        public BodyPartsController PersonBodyPartsController { get; } = new BodyPartsController();
    }
}
