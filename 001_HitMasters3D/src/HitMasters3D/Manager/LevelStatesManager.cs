/*
 * Holds the current level state in a static property and turns each state change into static C#
 * events for local listeners. For Begin, Win, Lose and LoadNextLevel it also sends an event object
 * through the IEventProvider found by the service locator.
 */
using System;
using Game.Services;
using HitMasters3D.Commands;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Manager
{
    public class LevelStatesManager : MonoBehaviour
    {
        /// <summary>
        /// These events are static, so listeners must unsubscribe themselves, as ItemsManager does
        /// in OnDisable.
        /// </summary>
        public static event Action Begin, Restart, Pause, Unpause, Win, LateWin, Lose, LateLose, LoadNextLevel;
        public static LevelState State { get; private set; }

        /// <summary>
        /// Stores the state and raises its event, and its twin on the event provider; Win and Lose
        /// are followed by LateWin and LateLose. None and Exit raise nothing.
        /// </summary>
        public static void SetState(LevelState state)
        {
            // The state is set before any event fires, so handlers that read State already see the
            // new value.
            State = state;
            // The provider is looked up again on every call; if it is null, the ?. calls skip the
            // provider events while the static events still fire.
            var eventProvider = Services.Get<IEventProvider>();
            switch (state)
            {
                case LevelState.Restart:
                    Restart?.Invoke();
                    break;
                case LevelState.Begin:
                    Begin?.Invoke();
                    eventProvider?.RaiseEvent(new BeginLevelEvent());
                    break;
                case LevelState.Pause:
                    Pause?.Invoke();
                    break;
                case LevelState.Unpause:
                    Unpause?.Invoke();
                    break;
                case LevelState.Win:
                    Win?.Invoke();
                    eventProvider?.RaiseEvent(new LevelStateWinEvent());
                    // LateWin fires only after the Win handlers, such as ItemsManager's gift
                    // unlock, and the provider event have run.
                    LateWin?.Invoke();
                    break;
                case LevelState.Lose:
                    Lose?.Invoke();
                    eventProvider?.RaiseEvent(new LevelStateLoseEvent());
                    LateLose?.Invoke();
                    break;
                case LevelState.LoadNextLevel:
                    LoadNextLevel?.Invoke();
                    eventProvider?.RaiseEvent(new LevelStateLoadNextLevelEvent());
                    break;
            }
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
