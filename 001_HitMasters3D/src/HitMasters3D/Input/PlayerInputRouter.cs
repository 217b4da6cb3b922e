/*
 * Routes pointer input from a TouchPad to gameplay. The first press of each touch makes the
 * throwing system aim at the pointer and throw. In roaming mode, a pointer release casts a ray
 * from the main camera and can turn off a skippable presenter under it. Each frame in tablet mode
 * also hands the throwing system to an extra handler. Init must receive the pad, and
 * SetThrowingSystem must be called before taps do anything.
 */
using Construction_Main;
using Controller.Player;
using HitMasters3D.Gameplay.LevelStages;
using HitMasters3D.Input.InputHandlersStrategy;
using HitMasters3D.Presenter;
using HitMasters3D.Systems;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Utilities;

namespace HitMasters3D.Input
{
    public class PlayerInputRouter : MonoBehaviour
    {
        private ThrowingSystem _throwingSystem;

        private TouchPad _touchPad;

        private Camera MainCamera => Camera.main;

        public void Init(TouchPad touchPad)
        {
            // OnEnable runs before Init when the object starts enabled, and then _touchPad is
            // still null. So the subscription is made here only in that case, and OnEnable makes
            // it later otherwise, which keeps it to one.
            _touchPad = touchPad;

            if (enabled && gameObject.activeInHierarchy)
                _touchPad.PointerDownFirstTime += OnPointerDownFirstTime;
        }

        /// <summary>
        /// The player hands in the throwing system its taps drive.
        /// </summary>
        public void SetThrowingSystem(ThrowingSystem throwingSystem)
        {
            _throwingSystem = throwingSystem;
        }

        private void OnEnable() => DoOnEnable();

        private void OnDisable() => DoOnDisable();

        private void Update() => UpdateLocal(Time.deltaTime);

        public void DoOnEnable()
        {
            // PointerUp is a static event, so this listens to releases from every TouchPad, not
            // only the one passed to Init.
            TouchPad.PointerUp += OnPointerUp;

            if (_touchPad)
                _touchPad.PointerDownFirstTime += OnPointerDownFirstTime;
        }

        public void DoOnDisable()
        {
            TouchPad.PointerUp -= OnPointerUp;

            if (_touchPad)
                _touchPad.PointerDownFirstTime -= OnPointerDownFirstTime;
        }

        /// <summary>
        /// A tap throws at the point under the pointer, unless input is view-only (after a lose).
        /// </summary>
        private void OnPointerDownFirstTime(PointerEventData eventData)
        {
            // Taps are dropped until SetThrowingSystem has been called, and while control is in
            // view-only mode.
            if (_throwingSystem == null || PlayerControlController.Instance.Mode == PlayerControlMode.ViewInput)
                return;

            // Aim must come first so that Throw uses the tapped screen position.
            _throwingSystem.Aim(eventData.position);
            _throwingSystem.Throw();
        }

        private void OnPointerUp(PointerEventData eventData)
        {
            if (ProductSettings.IsRoamingMode == false)
            {
                return;
            }

            // The pointer is projected to the far clip plane to get a world point. The ray runs
            // from the camera toward that point and is capped at 1000 units.
            var worldPointerPosition = MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x,
                eventData.position.y, MainCamera.farClipPlane));
            RaycastHit[] hits = Physics.RaycastAll(
                MainCamera.transform.position,
                (worldPointerPosition - MainCamera.transform.position).normalized,
                1000f);

            // Colliders without a presenter are passed over. Only the nearest presenter is looked
            // at, since RaycastAll does not sort its hits by distance.
            foreach (var hit in hits.OrderBy(hit => hit.distance))
            {
                if (!PresentersController.InteractablePresenters.TryGetValue(hit.collider, out var presenter))
                {
                    continue;
                }

                if (presenter is ISkippable skippable && skippable.CanSkip)
                {
                    presenter.TurnOf();
                    return;
                }

                // The nearest presenter stops the search even when it can't be skipped, so
                // presenters behind it are never turned off.
                break;
            }
        }

        public void UpdateLocal(float deltaTime)
        {
            // Update passes in Time.deltaTime, and a caller of UpdateLocal supplies its own. Here
            // _throwingSystem may still be null.
            if (ProductSettings.IsTabletMode)
            {
                TabletModeAddictionalHandle.HandleInput(deltaTime, _throwingSystem);
            }
        }
    }
}
