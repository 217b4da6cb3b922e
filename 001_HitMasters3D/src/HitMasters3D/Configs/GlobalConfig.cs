using System;
using HitMasters3D.Manager;

namespace HitMasters3D.Configs
{
    /// <summary>
    /// The level's outcome as the game reads it each frame.
    /// </summary>
    [Serializable]
    public class GlobalConfig
    {
        public UnityEngine.Component TutorialComponentTarget;

        /// <summary>
        /// Every platform of the level is cleared and paid.
        /// </summary>
        public bool IsPlayerWinState => PlatformsManager.Instance != null && PlatformsManager.Instance.IsCleared;

        public bool IsPlayerFailState => GameManager.Instance != null && GameManager.Instance.PlayerPresenter != null && GameManager.Instance.PlayerPresenter.IsDead;
    }
}
