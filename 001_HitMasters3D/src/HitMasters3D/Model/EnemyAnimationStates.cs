/*
 * Serializable holder for the name of an enemy's attack animation state.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class EnemyAnimationStates
	{
		public string attack;
	}
}
