/*
 * Per-region hit settings for head, body and limbs, each with a push multiplier, direction
 * addition and damage, plus separate explosion push settings.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class CharactersBody
	{
		[Serializable]
		public class Part
		{
			public float pushForceMultiplier;
			public Vector3 pushForceDirectionAddition;
			public int damageAmount;
		}
		
		public Part head;
		public Part body;
		public Part limb;
		public float explosionPushForceMultiplier;
		public Vector3 explosionPushForceDirectionAddition;
	}
}
