/*
 * Serializable config data holding the list of per-level LevelData entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class LevelsConfigData : IConfigData
	{
		public List<LevelData> levelsData;
	}
}
