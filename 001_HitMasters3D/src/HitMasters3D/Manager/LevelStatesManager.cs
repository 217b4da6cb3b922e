using System;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Manager
{
    public class LevelStatesManager : MonoBehaviour
    {
        /// <summary>
        /// These events are static, so subscribers must remove their handlers to be released.
        /// </summary>
        public static event Action Begin, Restart, Pause, Unpause, Win, LateWin, Lose, LateLose, LoadNextLevel;
        public static LevelState State { get; private set; }

        /// <summary>
        /// Only stores the state; no event is raised.
        /// </summary>
        public static void SetState(LevelState state)
        {
            State = state;
        }

        private void Start()
        {
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }
    }
}
