using HitMasters3D.Gameplay;
using HitMasters3D.Manager;
using UnityEngine;

namespace HitMasters3D.Controller
{
    public class GameController
    {
        public static GameController Instance { get; } = new GameController();

        public GameplayController gameplayController => GameplayController.Instance;

        /// <summary>
        /// Normal time and a whole player again, as before the level was played.
        /// </summary>
        public void ReturnGameToDefault()
        {
            Time.timeScale = 1f;
            GameManager.HardModePlayerHealth = GameManager.MaxPlayerHealth;
        }
    }
}
