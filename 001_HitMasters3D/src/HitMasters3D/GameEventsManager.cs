/*
 * Coordinates level-wide reactions from one persistent instance: it listens to game events from
 * the event provider, keeps a list of the scene's characters and relays explosions. OnSceneLoaded
 * caches the characters and hooks every explosive object, so it must run before the level-begin
 * and player-killed handlers, which iterate that list. Each explosion is raised through the
 * Explosion event, whose handler calls Explode on the source. A player death triggers a timed slow
 * motion and stops the characters. Win and lose restore normal time, while lose-screen dismissal
 * and next-level loading reset the game.
 */
using HitMasters3D.Controller;
using HitMasters3D.Gameplay;
using HitMasters3D.Presenter;
using Game.Services;
using HitMasters3D.Commands;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using Timers;
using System.Diagnostics;
using Module.Ui;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace HitMasters3D
{
    public partial class GameEventsManager : MonoBehaviour, ITickable
    {
        /// <summary>
        /// Set by the first instance to wake; any later instance destroys its own GameObject.
        /// </summary>
        public static GameEventsManager Instance = null;

        public event Action<IExplosible> Explosion = null;

        private Coroutine _slowMotionRoutine = null;

        private float defaultTimeScale = 0f;
        private float defaultFixedDeltaTime = 0f;

        private CharacterPresenter[] _allCharacters = null;

        /// <summary>
        /// Destroy takes effect at the end of the frame, so a duplicate still runs OnEnable and
        /// OnDisable around its removal.
        /// </summary>
        private void Awake()
        {
            if(Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Captured once, before any slow motion, and used as the values that every later restore
        /// returns to.
        /// </summary>
        private void Start()
        {
            defaultTimeScale = Time.timeScale;
            defaultFixedDeltaTime = Time.fixedDeltaTime;
        }

        private void OnEnable()
        {
            // OnLevelBegin is subscribed to two events, so both a level start and a begin-level
            // event start the characters.
            Services.Get<IEventProvider>().Subscribe<OnLevelStartedEvent>(OnLevelBegin);
            Services.Get<IEventProvider>().Subscribe<LevelStateLoadNextLevelEvent>(OnLevelStateLoadNextLevel);
            Services.Get<IEventProvider>().Subscribe<OnLoseScreenNoThanksButtonClickedEvent>(OnLoseScreenNoThanksButtonClicked);
            Services.Get<IEventProvider>().Subscribe<OnPlayerKilledEvent>(OnPlayerKilled);
            Services.Get<IEventProvider>().Subscribe<BeginLevelEvent>(OnLevelBegin);
            Services.Get<IEventProvider>().Subscribe<LevelStateWinEvent>(OnLevelStateWin);
            Services.Get<IEventProvider>().Subscribe<LevelStateLoseEvent>(OnLevelStateLose);
            Services.Get<IEventProvider>().Subscribe<OnSceneLoadedEvent>(OnSceneLoaded);

            Explosion += OnExplosion;

            // Requires GameplayController.Instance to exist whenever this object is enabled.
            GameplayController.Instance.PersonBodyPartsController.BodyPartHit += OnBodyWasHit;
        }

        private void OnDisable()
        {
            // Only unsubscribes while the provider can still be reached, for example during
            // shutdown.
            if (Services.Get<IEventProvider>() != null)
            {
                Services.Get<IEventProvider>().Unsubscribe<OnLevelStartedEvent>(OnLevelBegin);
                Services.Get<IEventProvider>().Unsubscribe<LevelStateLoadNextLevelEvent>(OnLevelStateLoadNextLevel);
                Services.Get<IEventProvider>().Unsubscribe<OnLoseScreenNoThanksButtonClickedEvent>(OnLoseScreenNoThanksButtonClicked);
                Services.Get<IEventProvider>().Unsubscribe<OnPlayerKilledEvent>(OnPlayerKilled);
                Services.Get<IEventProvider>().Unsubscribe<BeginLevelEvent>(OnLevelBegin);
                Services.Get<IEventProvider>().Unsubscribe<LevelStateWinEvent>(OnLevelStateWin);
                Services.Get<IEventProvider>().Unsubscribe<LevelStateLoseEvent>(OnLevelStateLose);
                Services.Get<IEventProvider>().Unsubscribe<OnSceneLoadedEvent>(OnSceneLoaded);

                Explosion -= OnExplosion;

                if (GameplayController.Instance != null)
                {
                    GameplayController.Instance.PersonBodyPartsController.BodyPartHit -= OnBodyWasHit;
                }
            }
        }
        #region EventHandlers
        private void OnPlayerKilled()
        {
            // A time scale of 0.3 for two seconds, measured in real time.
            ActivateSlowMotion(0.3f, 2f);

            foreach (CharacterPresenter enemy in _allCharacters)
            {
                enemy.StopMoving(hide: false);
            }
        }
        private void OnSceneLoaded()
        {
            _allCharacters = GameObject.FindObjectsOfType<CharacterPresenter>();

            // The scene's explosive objects explode through the Explosion event.
            foreach (var explosible in GameObject.FindObjectsOfType<MonoBehaviour>().OfType<IExplosible>())
            {
                // Removing before adding leaves exactly one subscription when the same object is
                // seen again on a later scene load.
                explosible.Exploded -= OnExploded;
                explosible.Exploded += OnExploded;
            }
        }

        private void OnExploded(IExplosible explosible)
        {
            Explosion?.Invoke(explosible);
        }
        private void OnLevelBegin()
        {
            foreach (var character in _allCharacters)
            {
                // The player is left out; only the other characters begin moving.
                if (!(character is PlayerPresenter))
                {
                    character.StartMoving();
                }
            }
        }

        private void OnLoseScreenNoThanksButtonClicked()
        {
            GameController.Instance.ReturnGameToDefault();
        }
        private void OnLevelStateLoadNextLevel()
        {
            GameController.Instance.ReturnGameToDefault();
        }

        private void OnLevelStateWin()
        {
            StopSlowMotion();
        }

        private void OnLevelStateLose()
        {
            StopSlowMotion();
        }

        private void OnExplosion(IExplosible explosible)
        {
            explosible.Explode();
        }

        private void OnBodyWasHit(BodyPart.Type type, Vector3 position, BodyPart.Person person)
        {
            // Only hits on the Character person are forwarded; other person values are ignored.
            switch(person)
            {
                case BodyPart.Person.Character:
                    OnCharacterBodyPartHit(type, position, GameController.Instance.gameplayController.PersonBodyPartsController.Character);
                    return;
            }
        }

        private void OnCharacterBodyPartHit(BodyPart.Type type, Vector3 position, CharacterPresenter character)
        {
        }

        private void OnHostageKilled()
        {
        }
        #endregion

        
        /// <summary>
        /// Starting a new slow motion cancels the previous timer, whose restore would otherwise end
        /// the new one early.
        /// </summary>
        private void ActivateSlowMotion(float timeMultiplier, float duration)
        {
            if (_slowMotionRoutine != null)
            {
                StopCoroutine(_slowMotionRoutine);
            }

            Time.timeScale = timeMultiplier;
            // Scaling the physics step with time keeps the same number of physics steps per real
            // second, e.g. 0.02 × 0.3 = 0.006 s of game time per step.
            Time.fixedDeltaTime = defaultFixedDeltaTime * timeMultiplier;

            _slowMotionRoutine = StartCoroutine(WaitBeforeSettingTimeScaleDefault());

            IEnumerator WaitBeforeSettingTimeScaleDefault()
            {
                float timer = 0f;

                while(timer < duration)
                {
                    // Dividing by the time scale turns scaled delta time back into real time: at
                    // 0.3 a frame worth 0.005 s of game time adds about 0.0167 s, so the
                    // two-second duration passes in about two real seconds.
                    timer += Time.deltaTime / Time.timeScale;

                    yield return new WaitForEndOfFrame();
                }

                SetTimeScaleToDefault();
            }
        }

        private void StopSlowMotion()
        {
            if (_slowMotionRoutine != null)
            {
                StopCoroutine(_slowMotionRoutine);
            }

            // Restores defaults even when no slow motion is running.
            SetTimeScaleToDefault();
        }

        private void SetTimeScaleToDefault()
        {
            Time.timeScale = defaultTimeScale;
            Time.fixedDeltaTime = defaultFixedDeltaTime;
        }
    }
}
