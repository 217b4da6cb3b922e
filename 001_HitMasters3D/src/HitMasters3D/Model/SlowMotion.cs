/*
 * Slow-motion presets for explosions, headshots and hostage deaths; each nested class pairs a time
 * scale multiplier with a duration, and the whole set sits in MiscData.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class SlowMotion
	{
		[Serializable]
		public class Explosion
		{
			public float timeScaleMultiplier;
			public float duration;
		}

		[Serializable]
		public class Headshot
		{
			public float timeScaleMultiplier;
			public float duration;
		}

		[Serializable]
		public class HostageDeath
		{
			public float timeScaleMultiplier;
			public float duration;
		}

		public Explosion explosion;
		public Headshot headshot;
		public HostageDeath hostageDeath;
	}
}
