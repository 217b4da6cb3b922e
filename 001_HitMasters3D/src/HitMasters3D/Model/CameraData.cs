/*
 * Serializable camera tuning used by PlayerConfigData: rotation damping, closest distance to the
 * target, nested shake values and an alignment delay.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class CameraData
	{
		public float rotaionDamping;
		
		public float targetClosestDistance;
		public ShakeData shakeData;
		
		[Tooltip("Time delay before any camera aligment to target. It is needed to process situations when even if we have manualy set state of camera it first interpolate to some other state for some time and only then change to set state ")]
		public float alignmentDelay;
	}
}
