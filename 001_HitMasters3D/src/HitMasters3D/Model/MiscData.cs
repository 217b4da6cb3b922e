/*
 * Config entry for slow-motion presets, enemy fall death offset, kill price and win stop delay.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class MiscData : IConfigData
	{
		public SlowMotion slowMotion;
		public float enemyFallDeathOffset;
		public int enemyKillPrice;
		public float playerStopMovementOnWinEventDelay;
	}
}
