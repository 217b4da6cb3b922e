/*
 * Per-level asset, creatable from the editor's asset menu, holding level number, enemy count,
 * money amount, active flag and boss level type.
 */
using HitMasters3D.Service;
using UnityEngine;

namespace HitMasters3D.Model
{
	[CreateAssetMenu(fileName = "LevelData", menuName = "Scriptable Objects/LevelData")]
	public class LevelData : ScriptableObject
	{
		public int levelNum;
		public int enemiesAmount;
		public int moneyAmount;
		public bool isActive;
		public BossLevelType bossLevelType;
	}
}
