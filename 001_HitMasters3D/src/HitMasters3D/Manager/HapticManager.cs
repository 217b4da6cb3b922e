/*
 * Keeps a single HapticManager and stores whether haptics are on as a PlayerPrefs integer. Start
 * turns on vibration for sequence sounds, and GameManager switches this object off and on around
 * the control screen.
 */
using UnityEngine;
using Lofelt.NiceVibrations;

using SoundManager = Plugins.MiroTec.SoundManager;

namespace HitMasters3D.Manager
{
    public class HapticManager : MonoBehaviour
    {
        public static HapticManager Instance;

        private const string key = "HapticManager";

        private static int Active
        {
            // A missing key defaults to 1, so haptics count as on until the player turns them off.
            get => PlayerPrefs.GetInt(key, 1);
            set => PlayerPrefs.SetInt(key, value);
        }

        public bool IsActive => Active == 1;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        private void Start() => HapticController.vibrateOnSequenceSounds = true;
        
        /// <summary>
        /// Plays a selection sound, then stores 1 for on or 0 for off.
        /// </summary>
        public void SetActiveState(bool value)
        {
            SoundManager.Instance.PlayOneShot("Select_08");
            Active = value ? 1 : 0;
        }
    }
}
