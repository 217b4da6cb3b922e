using Construction_Main;
using HitMasters3D.Gameplay.LevelStages;
using HitMasters3D.Input.InputHandlersStrategy;
using HitMasters3D.Presenter;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Utilities;
using Zenject;

namespace HitMasters3D.Input
{
    public class PlayerInputRouter
    {
        private ThrowingSystem _throwingSystem;

        private Camera MainCamera => Camera.main;

        public void DoOnEnable()
        {
            TouchPad.PointerUp += OnPointerDown;
        }

        public void DoOnDisable()
        {
            TouchPad.PointerUp -= OnPointerDown;
        }

        /// <summary>
        /// Runs when the pointer is released, and only in free-roam mode.
        /// </summary>
        private void OnPointerDown(PointerEventData eventData)
        {
            if (ProductSettings.IsRoamingMode == false)
            {
                return;
            }

            // A point on the far clip plane under the pointer gives the ray direction; hits beyond
            // 1000 units are ignored.
            var worldPointerPosition = MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x,
                eventData.position.y, MainCamera.farClipPlane));
            RaycastHit[] hits = Physics.RaycastAll(
                MainCamera.transform.position,
                (worldPointerPosition - MainCamera.transform.position).normalized,
                1000f);

            // Colliders without a presenter are passed over. Only the first presenter in the array
            // is looked at, and RaycastAll does not sort it by distance.
            foreach (var hit in hits)
            {
                if (!PresentersController.InteractablePresenters.TryGetValue(hit.collider, out var presenter))
                {
                    continue;
                }

                // A skippable presenter is turned off; any other presenter ends the search.
                if (presenter is ISkippable skippable && skippable.CanSkip)
                {
                    presenter.TurnOf();
                    return;
                }

                break;
            }
        }

        public void UpdateLocal(float deltaTime)
        {
            if (ProductSettings.IsTabletMode)
            {
                TabletModeAddictionalHandle.HandleInput(deltaTime, _throwingSystem);
            }
        }
    }
}
