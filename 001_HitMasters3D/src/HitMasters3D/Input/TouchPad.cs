/*
 * Turns UI pointer events into shared input state and events. Drag deltas pile up in a static sum
 * that LateUpdate clears. Static PointerDown (roaming mode only) and PointerUp events go to every
 * listener. A per-instance PointerDownFirstTime fires once per touch.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Utilities;

namespace HitMasters3D.Input
{
    public class TouchPad : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// This sum is shared by all TouchPads, and the LateUpdate of any of them clears it.
        /// Readers see only what was added since the last clear.
        /// </summary>
        private static Vector2 _pointerDelta = Vector2.zero;
        private static bool _pointerActive;

        public static Vector2 PointerDelta => _pointerDelta;
        public static bool PointerActive => _pointerActive;
        public static event Action<PointerEventData> PointerDown;
        public static event Action<PointerEventData> PointerUp;
        public event Action<PointerEventData> PointerDownFirstTime;

        private bool _wasPointerDown;

        private void LateUpdate()
        {
            _pointerDelta = Vector2.zero;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _pointerDelta += eventData.delta;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _wasPointerDown = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pointerActive = true;

            if (ProductSettings.IsRoamingMode)
            {
                PointerDown?.Invoke(eventData);
            }

            // Repeated down events are ignored until a pointer up or the end of a drag clears the
            // flag.
            if (_wasPointerDown)
                return;

            _wasPointerDown = true;
            PointerDownFirstTime?.Invoke(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pointerActive = false;
            _wasPointerDown = false;
            PointerUp?.Invoke(eventData);
        }
    }
}
