/*
 * Loads the game's scenes by name from a serialized list indexed by SceneState values, and starts
 * the first stage as soon as the object starts. Async loads are kept in a field that Update polls
 * each frame to report progress and, once done, the Loaded state. Every scene load also passes
 * through OnSceneLoaded, which saves the scene's list index in the player's data and passes the
 * load on to listeners. The list order has to match the SceneState numbering, since both the name
 * lookups and the build-index switch rely on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HitMasters3D.Manager
{
    [DefaultExecutionOrder(-1000)]
    public class ScenesLoader : MonoBehaviour
    {
        public static ScenesLoader Instance;

        public event Action<AsyncOperation> SceneLoadingAsync;
        public event Action<Scene, LoadSceneMode> SceneLoaded;
        public event Action<AsyncOperation, float> SceneLoadingAsyncProgressChanged;

        public static int LevelNum { set; get; }
        public static int SceneNum { set; get; }

        [SerializeField] private List<string> sceneNames;

        private AsyncOperation loadingOperation;
        private float targetValue;
        private float currentValue;

        private void Awake()
        {
            Instance = SingletonExtension.Singleton(Instance, gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void Start()
        {
            StartGame();
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // IndexOf gives -1 for a scene whose name is not in the list, and that -1 is then
            // saved as the current scene.
            SceneNum = sceneNames.IndexOf(scene.name);

            DataManager.Data.Player.CurrentScene = SceneNum;

            SceneLoaded?.Invoke(scene, mode);

            switch (scene.buildIndex)
            {
                case (int)SceneState.Menu:
                    SceneStateManager.SetState(SceneState.Menu);
                    // Each menu or stage load is followed by a full, blocking garbage collection.
                    GC.Collect();
                    break;
                case (int)SceneState.Stage_1:
                    SceneStateManager.SetState(SceneState.Stage_1);
                    GC.Collect();
                    break;
                case (int)SceneState.Stage_2:
                    SceneStateManager.SetState(SceneState.Stage_2);
                    GC.Collect();
                    break;
                case (int)SceneState.Stage_3:
                    SceneStateManager.SetState(SceneState.Stage_3);
                    GC.Collect();
                    break;
                case (int)SceneState.Stage_4:
                    SceneStateManager.SetState(SceneState.Stage_4);
                    GC.Collect();
                    break;
            }
        }
        public void StartGame()
        {
            LoadSceneAsync(sceneNames[(int)SceneState.Stage_1]);
        }

        public void LoadNextLevel()
        {
            // The stored scene index is loaded as is. Past the last stage it wraps to the first, and
            // non-stage values load nothing.
            int nextSceneNum = DataManager.Data.Player.CurrentScene;
            if (nextSceneNum > (int)SceneState.Stage_4)
                nextSceneNum = (int)SceneState.Stage_1;

            switch ((SceneState)nextSceneNum)
            {
                case SceneState.Stage_1:
                    LoadSceneAsync(sceneNames[(int)SceneState.Stage_1]);
                    break;
                case SceneState.Stage_2:
                    LoadSceneAsync(sceneNames[(int)SceneState.Stage_2]);
                    break;
                case SceneState.Stage_3:
                    LoadSceneAsync(sceneNames[(int)SceneState.Stage_3]);
                    break;
                case SceneState.Stage_4:
                    LoadSceneAsync(sceneNames[(int)SceneState.Stage_4]);
                    break;
            }
        }
        public void LoadShopScene()
        {
            // This load is synchronous and bypasses LoadSceneAsync, so no Loading state, progress
            // or SceneLoadingAsync event comes with it.
            SceneManager.LoadScene(sceneNames[(int)SceneState.Shop]);
        }
        public void LoadActiveLevelScene()
        {
        }

        private void LoadNextLevelSceneAsync()
        {
            // Trace: from Stage_4's build index, adding 1 exceeds Stage_4 and wraps to Stage_1;
            // from Stage_2 it gives Stage_3.
            int nextSceneNum = SceneManager.GetActiveScene().buildIndex + 1;

            if (nextSceneNum > (int)SceneState.Stage_4)
                nextSceneNum = (int)SceneState.Stage_1;

            LoadSceneAsync(sceneNames[nextSceneNum]);
        }
        private void LoadSceneAsync(string name)
        {
            // Single mode replaces the level; the boot objects are kept under DontDestroyOnLoad.
            loadingOperation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);

            // The operation stored above is what Update polls; the Loading state and then the
            // SceneLoadingAsync event follow in that order.
            SceneStateManager.SetState(SceneState.Loading);
            SceneLoadingAsync?.Invoke(loadingOperation);
        }

        private void Update()
        {
            if (loadingOperation != null)
            {
                if (!loadingOperation.isDone)
                {
                    // Unity's async progress stops at 0.9 until the scene activates, so dividing
                    // rescales it to 0–1: a progress of 0.45 reports 0.5.
                    float progressValue = Mathf.Clamp01(loadingOperation.progress / 0.9f);
                    SceneLoadingAsyncProgressChanged?.Invoke(loadingOperation, progressValue);
                }
                else
                {
                    // Clearing the field first makes Loaded fire once per operation; later frames
                    // skip the whole block.
                    loadingOperation = null;
                    SceneStateManager.SetState(SceneState.Loaded);
                }
            }
        }

        public void RestartActive()
        {
            // The restart does not use the loadingOperation field, so Update reports no progress
            // or Loaded for it; only the completed callback raises Unloaded.
            SceneStateManager.SetState(SceneState.Unloading);
            var asyncOperation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
            asyncOperation.completed += (_) => SceneStateManager.SetState(SceneState.Unloaded);
            SceneLoadingAsync?.Invoke(asyncOperation);

            Debug.Log($"{nameof(ScenesLoader)}: restart active");
        }
    }
}
