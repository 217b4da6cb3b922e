/*
 * Turns scene lifecycle states into static events that any code can subscribe to without a
 * reference, and forwards scene loads from both Unity's SceneManager and ScenesLoader into them. A
 * Loaded state also raises OnSceneLoadedEvent through the registered event provider.
 */
using System;
using Game.Services;
using HitMasters3D.Commands;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HitMasters3D.Manager
{
    public class SceneStateManager : MonoBehaviour
    {
        public static event Action Loading;

        public static event Action Loaded;

        public static event Action Unloading;

        public static event Action Unloaded;

        public static void SetState(SceneState state)
        {
            // Only the four lifecycle values have a case; any other SceneState passed in raises
            // nothing.
            switch (state)
            {
                case SceneState.Loading:
                    Loading?.Invoke();
                    break;
                case SceneState.Loaded:
                    Loaded?.Invoke();
                    // The ?. skips the event when no IEventProvider is registered.
                    Services.Get<IEventProvider>()?.RaiseEvent(new OnSceneLoadedEvent());
                    break;
                case SceneState.Unloading:
                    Unloading?.Invoke();
                    break;
                case SceneState.Unloaded:
                    Unloaded?.Invoke();
                    break;
            }
        }

        private void OnEnable()
        {
            // ScenesLoader.Instance must already be set here; its execution order of -1000 runs
            // its Awake before default-order scripts.
            SceneManager.sceneLoaded += OnSceneLoaded;
            ScenesLoader.Instance.SceneLoadingAsync += OnSceneLoadingAsync;
            ScenesLoader.Instance.SceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            ScenesLoader.Instance.SceneLoadingAsync -= OnSceneLoadingAsync;
            ScenesLoader.Instance.SceneLoaded -= OnSceneLoaded;
        }
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SetState(SceneState.Loaded);
        }
        private void OnSceneLoadingAsync(AsyncOperation operation)
        {
            SetState(SceneState.Loading);
        }
    }
}
