/*
 * Serializable pair of animation state names for a character: idle and moving.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class CharacterAnimationStates
	{
		public string idle;
		public string move;
	}
}
