/*
 * Serializable enemy tuning: sight and attack ranges, dead time, animation states, grounding
 * distance and mask, and a calm velocity magnitude.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class EnemyData
	{
		public float sightRange;
		public float attackDistance;
		public float deadTime;
		public EnemyAnimationStates animationStates;
		public float groundingDistance;
		public LayerMask groundMask;
		public float calmVelocityMagnitude;
	}
}
