/*
 * Plays the game's sound effects through one AudioSource held by a singleton, and keeps a sound
 * on/off switch saved in PlayerPrefs. One-shot effects are picked from a Sound value, while
 * footsteps run as a timer job registered with the TimersService under this class's key string.
 * Awake must run before any other call, since it fetches the AudioSource and restores the saved
 * switch, which also sets the source volume.
 */
using Timers;
using UnityEngine;
using HitMasters3D.Manager;

namespace HitMasters3D.Manager
{
    [RequireComponent(typeof(AudioSource))]
    public class SFXManager : MonoBehaviour, ITickable
    {
        public static SFXManager Instance;
        private const string key = "SFXManager";
        private AudioSource _audioSource;
        [SerializeField] private AudioClip knifeClip;
        [SerializeField] private AudioClip explosionClip;
        [SerializeField] private AudioClip hitClip;
        [SerializeField] private AudioClip headShotHitClip;
        [Header("(Only for foot steps)")]
        [SerializeField] private AudioClip[] footStepClips;
        [SerializeField] private float pauseBetweenClips;
        [SerializeField] private float multiplier;
        /// <summary>
        /// The saved sound state; sound is on (1) until the player turns it off.
        /// </summary>
        private static int Active { get => PlayerPrefs.GetInt(key, 1); set => PlayerPrefs.SetInt(key, value); }
        public bool IsActive { get; private set; }
        public bool FootStepsPlaying { get; private set; } = false;

        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();

            Instance = SingletonExtension.Singleton(Instance, gameObject);
            SetActiveState(Active == 1);
        }

        public void PlaySound(Sound sound)
        {
            // Any Sound value without its own arm falls back to the knife clip.
            _audioSource.PlayOneShot(sound switch
            {
                Sound.Knife => knifeClip,
                Sound.Explosion => explosionClip,
                Sound.Hit => hitClip,
                Sound.HeadShotHit => headShotHitClip,
                _ => knifeClip
            });
        }

        public void PlayFootStepsContinuously()
        {
            // The flag keeps a second call from registering another footstep job while one is
            // already set.
            if (FootStepsPlaying)
                return;

            // The interval passed is pauseBetweenClips * multiplier seconds; for example, 0.25 and
            // 2 give 0.5 s between steps.
            Instance.GetService<TimersService>().SetNarrowOperation(key, () =>
            {
               // The pitch stays set on the shared source afterwards, so later PlaySound clips
               // also play at the last random pitch.
               _audioSource.pitch = Random.Range(0.8f, 1.8f);
                // The int overload of Random.Range excludes its maximum, so the index runs from 0
                // to Length - 1.
                _audioSource.PlayOneShot(footStepClips[Random.Range(0, footStepClips.Length)]);
            }, pauseBetweenClips * multiplier, false, false);

            FootStepsPlaying = true;

            Debug.Log("FootSteps Playing");
        }

        public void StopPlayingFootSteps()
        {
            if (FootStepsPlaying == false)
                return;

            Instance.GetService<TimersService>().SetNarrowOperation(key, () =>
            {
               _audioSource.Stop();
            }, pauseBetweenClips * multiplier);

            FootStepsPlaying = false;

            Debug.Log("FootSteps stopped");
        }

        /// <summary>
        /// The game's services as the registry holds them.
        /// </summary>
        public T GetService<T>() => HitMasters3D.Service.Context.GetService<T>();

        /// <summary>
        /// Stores 1 or 0 so the choice survives restarts and is restored by Awake.
        /// </summary>
        public void SetActiveState(bool value)
        {
            IsActive = value;
            Active = value ? 1 : 0;
            // Sound off silences every clip of this source.
            _audioSource.volume = value ? 1f : 0f;
        }
    }
}
