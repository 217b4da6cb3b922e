/*
 * Shake amount and duration, nested in CameraData.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class ShakeData
	{
		public float shakeAmount;
		public float duration;
	}
}
