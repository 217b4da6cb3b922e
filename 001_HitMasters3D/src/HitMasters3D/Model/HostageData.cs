/*
 * Serializable hostage settings holding only its animation states.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class HostageData
	{
		public HostageAnimationStates AnimationStates;
	}
}
