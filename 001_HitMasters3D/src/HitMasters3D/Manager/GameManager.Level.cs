using System;
using System.Collections.Generic;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Service;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.AI;

namespace HitMasters3D.Manager
{
    /// <summary>
    /// The level's player, its enemies and the game's settings for them.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>
        /// Keeps the enemies that appeared in the level until they are disposed of.
        /// </summary>
        public class EnemyGenerator
        {
            public List<EnemyPresenter> Enemies { get; } = new List<EnemyPresenter>();

            public void DisposePath(EnemyPresenter enemy)
            {
                var agent = enemy.GetComponent<NavMeshAgent>();
                if (agent != null)
                    agent.ResetPath();
            }

            public void DisposeEnemy(EnemyPresenter enemy)
            {
                Enemies.Remove(enemy);
            }
        }

        public const float MaxPlayerHealth = 100f;

        public static bool IsHardMode { get; set; }

        public static float HardModePlayerHealth { get; set; } = MaxPlayerHealth;

        public static Transform PlayerTransform => Instance.PlayerPresenter.transform;

        [SerializeField] private LevelsConfigData levelsConfig;
        [SerializeField] private bool botHealthBarCreation;
        [SerializeField] private bool botHealthBarRendering;
        [SerializeField] private bool botDamaging = true;
        [SerializeField] private bool botActivating = true;

        private PlayerPresenter _playerPresenter;
        private LocalLevelIndexService _levelIndexService;

        private LocalLevelIndexService _localLevelIndexService => _levelIndexService ??= new LocalLevelIndexService(levelsConfig);

        public EnemyGenerator AppearingEnemyGenerator { get; } = new EnemyGenerator();

        public int PlayerScore { get; private set; }

        /// <summary>
        /// The player of the loaded level; looked up again once a level has replaced the last one.
        /// </summary>
        public PlayerPresenter PlayerPresenter => _playerPresenter ? _playerPresenter : _playerPresenter = FindObjectOfType<PlayerPresenter>();

        public (bool, bool, bool, bool) BotEnemyHealthBarPreferences =>
            (botHealthBarCreation, botHealthBarRendering, botDamaging, botActivating);

        /// <summary>
        /// The player's health bar: its owner and what a new health value does to it.
        /// </summary>
        public (object, Action<float>) PlayerHealthBarPreferences =>
            (this, health => Debug.Log($"Player health: {health}"));

        /// <summary>
        /// The won level is passed: the next level and its scene are stored, then loaded.
        /// </summary>
        private void GoToNextLevel()
        {
            SaveManager.Settings.Level++;
            DataManager.Data.Player.CurrentScene++;
            LevelStatesManager.SetState(LevelState.LoadNextLevel);
            ScenesLoader.Instance.LoadNextLevel();
        }

        public void IncrementPlayerScore()
        {
            PlayerScore++;
        }

        /// <summary>
        /// A head hit kills; any other part is a plain projectile hit.
        /// </summary>
        public DamageReceivingSystem.HittingEffectMessage TryIllustrateBodyPartTypeToHittingEffectMessage(BodyPart.Type type)
        {
            return type == BodyPart.Type.Head
                ? DamageReceivingSystem.HittingEffectMessage.ENEMYKILLED
                : DamageReceivingSystem.HittingEffectMessage.PROJECTILESHIT;
        }
    }
}
