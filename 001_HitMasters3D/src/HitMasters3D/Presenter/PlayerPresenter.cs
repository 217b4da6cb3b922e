using Game.Services;
using HitMasters3D.Commands;
using HitMasters3D.Infra;
using HitMasters3D.Input;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using HitMasters3D.Service;
using HitMasters3D.Systems;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// The player: throws at the enemies, staggers under their strikes and dies when the strikes
    /// take all its health.
    /// </summary>
    public class PlayerPresenter : CharacterPresenter
    {
        [SerializeField] private ThrowingObjectData throwingObject;
        [SerializeField] private Transform mountPoint;
        [SerializeField] private ShakeData cameraShake = new ShakeData { shakeAmount = 0.2f, duration = 0.3f };

        private PlayerInputRouter _inputRouter;
        private PlayerAnimationSystem _animationSystem;
        private Coroutine _recovering;

        public ThrowingSystem ThrowingSystem { get; private set; }

        /// <summary>
        /// The player's shoot ray; one is added when the player has none.
        /// </summary>
        public ShootRayChecker AccessibilityRay { get; private set; }

        public FinishTargetPresenter CageTargetPresenter { get; set; }

        /// <summary>
        /// True from the fatal strike until the player is mobilized again: the level's fail.
        /// </summary>
        public bool IsDead { get; private set; }

        /// <summary>
        /// Set while the shop previews the knife or the AK on the player; leaving the shop clears
        /// them.
        /// </summary>
        public bool isMoneyPreview { get; set; }
        public bool isAKPreview { get; set; }

        public void Init(PlayerInputRouter inputRouter)
        {
            Init();

            AccessibilityRay = GetComponentInChildren<ShootRayChecker>();
            if (!AccessibilityRay)
                AccessibilityRay = gameObject.AddComponent<ShootRayChecker>();

            _animationSystem = new PlayerAnimationSystem(animator);

            ThrowingSystem = new ThrowingSystem(throwingObject, mountPoint);
            ThrowingSystem.Throwing += () => _animationSystem.TriggerState(PlayerAnimationState.Throw);

            _inputRouter = inputRouter;
            _inputRouter.SetThrowingSystem(ThrowingSystem);
        }

        private void Update()
        {
            ThrowingSystem?.UpdateLocal(Time.deltaTime);
        }

        /// <summary>
        /// The fatal strike: the player's input stops, its body becomes a ragdoll and the level
        /// learns of the death.
        /// </summary>
        public void ProcessBecomingUnmovable(BodyPart.Type bodyType, BodyPart.Person person)
        {
            if (IsDead)
                return;

            IsDead = true;
            _inputRouter.enabled = false;

            // A dead player does not get up from an earlier strike.
            if (_recovering != null)
                StopCoroutine(_recovering);
            OnDied();

            Context.GetService<IEventProvider>()?.RaiseEvent(new OnPlayerKilledEvent());
        }

        /// <summary>
        /// A strike the player survives knocks it away from the striking point; it gets up again
        /// after a while.
        /// </summary>
        public void ProcessPartiallyRecoverableDamage(Vector3 strikingPoint, Vector3 playerPosition, BodyPart.Type bodyType, BodyPart.Person person)
        {
            ActiveRagdollController.SetRagdoll();
            _bodyPartToPush.AddForce((playerPosition - strikingPoint).normalized * 3f, ForceMode.Impulse);

            if (_recovering != null)
                StopCoroutine(_recovering);
            _recovering = StartCoroutine(DeactivateActiveRagdoll(OnDeactivateActiveRagdollEnd));
        }

        /// <summary>
        /// The player follows its animation and takes input again, unless the strikes left it
        /// without health.
        /// </summary>
        public void ResmobilizeMovement()
        {
            if (GameManager.HardModePlayerHealth <= 0f)
                return;

            IsDead = false;
            ActiveRagdollController.TurnOffActiveRagdollAndFollowAnimation();
            OverrideBodyPartsGravity(false);
            _inputRouter.enabled = true;
        }

        public void ShakeCamera()
        {
            CameraPresenter.ShakeSystem?.Shake(cameraShake);
        }

        /// <summary>
        /// A dead enemy's parts are no targets for the player's shoot ray any more.
        /// </summary>
        public void ProcessDeadBody(EnemyPresenter enemy)
        {
            AccessibilityRay.potentialtargets.RemoveAll(target => !target || target.IsChildOf(enemy.transform));
        }
    }
}
