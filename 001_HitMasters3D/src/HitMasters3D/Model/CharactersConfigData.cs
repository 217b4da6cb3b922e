/*
 * Config entry grouping shared character, enemy and hostage settings.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class CharactersConfigData : IConfigData
	{
		public CharacterData CharacterData;
		public EnemyData Enemy;
		public HostageData Hostage;
	}
}
