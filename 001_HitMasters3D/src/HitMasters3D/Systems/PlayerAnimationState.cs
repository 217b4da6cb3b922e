/*
 * Caches Animator hashes of the player's four state names in static properties, so callers compare
 * ints instead of hashing strings.
 */
using HitMasters3D.Systems;
using UnityEngine;

namespace HitMasters3D.Systems
{
	public class PlayerAnimationState : AnimationState
	{
		/// <summary>
		/// The static hashes stay zero until the first instance is constructed, and each later
		/// construction writes the same values again.
		/// </summary>
		public PlayerAnimationState()
		{
			Idle = Animator.StringToHash("Idle");
			SpecialIdle = Animator.StringToHash("SpecialIdle");
			Move = Animator.StringToHash("Move");
			Throw = Animator.StringToHash("Throw");
		}

		public static int Idle { get; private set; }
		public static int SpecialIdle { get; private set; }
		public static int Move { get; private set; }
		public static int Throw { get; private set; }
	}
}
