/*
 * Layer masks for throwable collision checks and input raycast collider hits.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class ThrowingObject
	{
		public LayerMask CollisionDetectionMask;
		public LayerMask InputRayCastColliderDetectionMask;
	}
}
