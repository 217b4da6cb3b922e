using HitMasters3D.Manager;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Service
{
    /// <summary>
    /// The level being played: its number and its kind, from the levels config.
    /// </summary>
    public class LocalLevelIndexService
    {
        private readonly LevelsConfigData _levelsConfig;

        public LocalLevelIndexService(LevelsConfigData levelsConfig)
        {
            _levelsConfig = levelsConfig;
        }

        public int GetLevelNumber() => SaveManager.Settings.Level;

        public int ProvideLevelNumber() => GetLevelNumber();

        /// <summary>
        /// Levels past the end of the config repeat its last entry.
        /// </summary>
        private LevelData CurrentLevelData =>
            _levelsConfig == null || _levelsConfig.levelsData == null || _levelsConfig.levelsData.Count == 0
                ? null
                : _levelsConfig.levelsData[Mathf.Clamp(GetLevelNumber() - 1, 0, _levelsConfig.levelsData.Count - 1)];

        public bool IsActiveLevel() => CurrentLevelData != null && CurrentLevelData.isActive;

        public bool IsActiveBossLevel(out BossLevelType bossLevelType)
        {
            bossLevelType = CurrentLevelData != null ? CurrentLevelData.bossLevelType : BossLevelType.None;
            return bossLevelType != BossLevelType.None;
        }

        /// <summary>
        /// A boss fight puts every platform of the level in play at once.
        /// </summary>
        public void StartActiveBossLevel(BossLevelType bossLevelType)
        {
            Debug.Log($"Boss level: {bossLevelType}");
            PlatformsManager.Instance.ActivatePlatforms();
        }
    }
}
