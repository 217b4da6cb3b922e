using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Host.Reset();
            Directory.Delete(Application.persistentDataPath, true);
        }
    }
}
