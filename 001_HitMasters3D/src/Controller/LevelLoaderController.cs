using System;
using HitMasters3D.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Controller
{
    /// <summary>
    /// The scene loading as the game manager sees it; its events are SceneStateManager's.
    /// </summary>
    public class LevelLoaderController : MonoBehaviour
    {
        public static LevelLoaderController Instance { get; private set; }

        public static event Action Loading
        {
            add => SceneStateManager.Loading += value;
            remove => SceneStateManager.Loading -= value;
        }

        public static event Action OnSceneLoaded
        {
            add => SceneStateManager.Loaded += value;
            remove => SceneStateManager.Loaded -= value;
        }

        public static event Action OnSceneUnloading
        {
            add => SceneStateManager.Unloading += value;
            remove => SceneStateManager.Unloading -= value;
        }

        /// <summary>
        /// The screen fade played between scenes.
        /// </summary>
        public Behaviour fadeSystem;

        public Scene activeScene => SceneManager.GetActiveScene();

        private void Awake()
        {
            Instance = this;
        }
    }
}
