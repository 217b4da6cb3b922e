/*
 * Serializable box config: one part's push-force settings, each a multiplier plus a direction
 * addition, for the hit, explosion and break cases.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class Box
	{
		[Serializable]
		public class BoxPart
		{
			public float hitPushForceMultiplier;
			public Vector3 hitPushForceDirectionAddition;
			public float explosionPushForceMultiplier;
			public Vector3 explosionPushForceDirectionAddition;
			public float breakPushForceMultiplier;
			public Vector3 breakPushForceDirectionAddition;
		}
		
		public BoxPart part;
	}
}
