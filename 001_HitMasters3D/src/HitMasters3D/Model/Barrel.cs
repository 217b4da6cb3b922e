/*
 * Serializable barrel config holding a single damage radius value.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class Barrel
	{
		public float damageRadius;
	}
}
