/*
 * Config entry pairing the shop with a particle system used for unlocks.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class ShopData : IConfigData
	{
		public Shop shop;
		public ParticleSystem unlockVFX;
	}
}
