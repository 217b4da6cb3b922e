using System;
using System.Collections.Generic;
using System.IO;
using Example;
using Module.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A fresh engine world per test, with its own persistent folder and a record of the errors
    /// the engine logged (it logs exceptions thrown by scripts instead of throwing them).
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Errors = new List<string>();

        protected GameTest()
        {
            Host.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
            HitMasters3D.Manager.LevelStatesManager.SetState(HitMasters3D.Manager.LevelState.None);
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
                Errors.Add(message);
        }

        /// <summary>
        /// Loads the start's boot scene and runs until the first level has loaded (the loading page
        /// takes real time); beforeLoad runs once the start's scenes and assets are registered.
        /// </summary>
        protected static void Boot(Action beforeLoad = null)
        {
            Scenes.Register();
            beforeLoad?.Invoke();
            SceneManager.LoadScene(Scenes.Boot);
            WaitForLevel("Stage_1");
        }

        protected static void WaitForLevel(string scene)
        {
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene && !UiScreenManager.Instance.IsScreenActive(ModuleScreenKey.Loading), 1200, realTime: true));
            Host.Frames(2);
        }

        /// <summary>
        /// The first tap on the control screen's touch pad: it begins the level.
        /// </summary>
        protected static void FirstTouch()
        {
            var pad = Host.Get<HitMasters3D.Input.TouchPad>(UiScreenManager.Instance.GetActiveScreen<PlayerControlScreen>(ModuleScreenKey.PlayerControl), "touchpad");
            Host.PointerDown(pad.gameObject, new Vector2(540f, 1500f));
            Host.PointerUp(pad.gameObject, new Vector2(540f, 1500f));
            Host.Frame();
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Host.Reset();
            Directory.Delete(Application.persistentDataPath, true);
        }
    }
}
