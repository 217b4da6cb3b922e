/*
 * Settings screen that turns sound effects and haptics on and off and closes itself. Listeners are
 * added in InitializeButtons and removed in DeinitializeButtons. Show loads each toggle from its
 * manager's current state, each toggle change writes straight back to that manager, and the close
 * button hides the screen by its own key.
 */
using HitMasters3D.Manager;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace HitMasters3D
{
    public class SettingsDialog : AnimatedScreen
    {
        [SerializeField]
        protected Button closeButton = null;
        [SerializeField]
        protected Toggle audioToggle = null;
        [SerializeField]
        protected Toggle hapticToggle = null;
        private void Start()
        {
        }
        #region Overrides
        /// <summary>
        /// The same key registers the screen and lets OnCloseButtonClicked hide it.
        /// </summary>
        public override string ScreenKey { get; } = ModuleScreenKey.Settings;
        public override void InitializeButtons()
        {
            audioToggle.onValueChanged.AddListener(OnAudioToggleValueChanged);
            hapticToggle.onValueChanged.AddListener(OnHapticToggleValueChanged);
            closeButton.onClick.AddListener(OnCloseButtonClicked);
        }
        /// <summary>
        /// Removes the same method groups that InitializeButtons added, so each listener matches
        /// and is removed.
        /// </summary>
        public override void DeinitializeButtons()
        {
            audioToggle.onValueChanged.RemoveListener(OnAudioToggleValueChanged);
            hapticToggle.onValueChanged.RemoveListener(OnHapticToggleValueChanged);
            closeButton.onClick.RemoveListener(OnCloseButtonClicked);
        }
        
        public override void Show()
        {
            base.Show();
            // The toggles show the saved states without switching them again.
            audioToggle.SetIsOnWithoutNotify(SFXManager.Instance.IsActive);
            hapticToggle.SetIsOnWithoutNotify(HapticManager.Instance.IsActive);
        }
        protected override void OnDataSet(object dataToSet)
        {
            base.OnDataSet(dataToSet);
        }
        #endregion
        /// <summary>
        /// Receives only user changes, since Show sets the toggles without notifying.
        /// </summary>
        private void OnAudioToggleValueChanged(bool value)
        {
            SFXManager.Instance.SetActiveState(value);
        }
        private void OnHapticToggleValueChanged(bool value)
        {
            HapticManager.Instance.SetActiveState(value);
        }
        private void OnCloseButtonClicked()
        {
            UiScreenManager.Instance.HideScreen(ScreenKey);
        }
    }
}
