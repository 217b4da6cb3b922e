/*
 * Serializable location config holding location sprites, the location count and the number of
 * levels per location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class LevelLocationsData : IConfigData
	{
		public List<Sprite> locations;
		public int locationsAmount;
		public int levelsAmountInLocation;
	}
}
