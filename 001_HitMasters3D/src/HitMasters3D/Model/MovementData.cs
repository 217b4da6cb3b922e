/*
 * Serializable movement settings holding a single speed value, used by player config.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class MovementData
	{
		public float speed;	
	}
}
