/*
 * Serializable character tuning held in CharactersConfigData: health, movement and rotation
 * speeds, acceleration, deceleration, gravity multiplier, plus nested animation, body-part and
 * face data. The nested enums name the character kinds and the stance values.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class CharacterData
	{
		public enum CharacterName
		{
			None,
			EnemyDefault,
			EnemyPirat,
			EnemyPunk,
			HostageBoy,
			HostageGirl
		}

		/// <summary>
		/// The Animator's "Stance" values.
		/// </summary>
		public enum StanceState
		{
			Idle
		}
		
		public int maxHealth;
		public float movementSpeed;
		public float rotationSpeed;
		public float closeEnoughMeters;
		public float acceleration;
		public float deceleration;
		public float gravityMultiplier;
		public CharacterAnimationStates AnimationStates;
		public CharactersBody body;
		public Faces faces;
	}
}
