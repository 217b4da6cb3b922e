/*
 * Serializable shop holding a common and a rare section.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class Shop
	{
		public Common common;
		public Rare rare;
	}
}
