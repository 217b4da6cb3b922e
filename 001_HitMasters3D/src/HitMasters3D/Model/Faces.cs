/*
 * Serializable sets of face materials, with one array per enemy variant and per hostage variant.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class Faces
	{
		public Material[] enemyDefault;
		public Material[] enemyPirat;
		public Material[] enemyPunk;
		public Material[] hostageBoy;
		public Material[] hostageGirl;
	}
}
