/*
 * Shows a weapon sprite, a progress slider and a percentage label, and rewrites the label whenever
 * WeaponProgressData reports new progress. While the component is enabled, the main camera is
 * added as a source of the LookAtConstraint on this object, so the object faces the camera.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

namespace HitMasters3D.Component
{
    public class WeaponProgressComponent : MonoBehaviour
    {
        [SerializeField] private Slider progressSlider;
        [SerializeField] private Image weaponImage;
        [SerializeField] private TMP_Text fillPercentageText;
        
        private void OnEnable()
        {
            ConstraintSource constraintSource = new ConstraintSource
            {
                sourceTransform = Camera.main.transform,
                weight = 1
            };

            // Requires a LookAtConstraint on the same object.
            GetComponent<LookAtConstraint>().AddSource(constraintSource);
        }

        private void OnDisable()
        {
            // Removes the source at index 0. This is the camera only when no other source was
            // added before it.
            GetComponent<LookAtConstraint>().RemoveSource(0);
        }

        public void Init(WeaponProgressData data)
        {
            // The slider and the label both start from the data's minimum value.
            progressSlider.value = data.ProgressSliderMinimumValue;
            weaponImage.sprite = data.SpriteWeaponImage;
            fillPercentageText.text = $"{data.ProgressSliderMinimumValue}%";
            data.OnUpdateProgressSliderValueEvent += SyncPercentageTextWithFillBar;
        }

        /// <summary>
        /// Treats value as a fraction. For example, 0.256 becomes 25.6, which F0 rounds to "26%".
        /// </summary>
        public void SyncPercentageTextWithFillBar(float value)
        {
            fillPercentageText.text = $"{value * 100:F0}%";
        }
    }
}
