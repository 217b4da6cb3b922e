/*
 * Serializable names of the player's idle, special idle, move and throw animation states.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class PlayerAnimationStates
	{
		public string idle;
		public string specialIdle;
		public string move;
		public string throwing;
	}
}
