/*
 * A UI image that raises an event on pointer down and another on pointer up, and recolours its
 * background and optional label when selected or deselected. With toggle set, each release flips
 * Selected before the up event fires, so listeners read the new state. While not interactable,
 * pointer input is ignored. Switching Interactable off stores the current selection and shows the
 * button deselected; switching it back on reselects it only if it was selected.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HitMasters3D.Component
{
    [RequireComponent(typeof(Image))]
    public class CustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private Color selectedColor;
        [SerializeField] private Color deselectedColor;
        [SerializeField] private bool toggle;
        [SerializeField] private Text text;
        [SerializeField] private Color textSelectedColor;
        [SerializeField] private Color textDeselectedColor;

        /// <summary>
        /// Selection remembered when Interactable is set to false, restored when it is set back to
        /// true.
        /// </summary>
        private bool _wasSelected;
        private bool _interactable;
        private Image _bgImage;

        public event Action OnPointerDownPerfomed;
        public event Action OnPointerUpPerfomed;

        public bool Selected { get; private set; }

        public bool Interactable
        {
            get => _interactable;
            set
            {
                _interactable = value;

                if (!value)
                {
                    // Read before Deselect clears Selected, otherwise the stored value would
                    // always be false.
                    _wasSelected = Selected;
                    Deselect();
                }
                else if (_wasSelected)
                {
                    Select();
                }
            }
        }

        private void Awake()
        {
            _bgImage = GetComponent<Image>();
            // Set through the field, not the property, so no Deselect or recolouring happens at
            // startup.
            _interactable = true;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!_interactable)
                return;

            OnPointerDownPerfomed?.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_interactable)
                return;

            if (toggle)
            {
                if (Selected)
                    Deselect();
                else
                    Select();
            }

            OnPointerUpPerfomed?.Invoke();
        }

        /// <summary>
        /// Select and Deselect only change state and colours: they raise no events and ignore
        /// Interactable, so code can set the look directly.
        /// </summary>
        public void Select()
        {
            Selected = true;
            _bgImage.color = selectedColor;

            if (text != null)
                text.color = textSelectedColor;
        }

        public void Deselect()
        {
            Selected = false;
            _bgImage.color = deselectedColor;

            if (text != null)
                text.color = textDeselectedColor;
        }
    }
}
