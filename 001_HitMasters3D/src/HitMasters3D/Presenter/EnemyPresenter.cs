/*
 * Drives one enemy character: Init builds its state machine, animation, grounding and weapon
 * helpers, Activate switches it to seek-and-destroy pursuit, and StopMoving sends it back to
 * waiting. Hits arrive through body-part callbacks that pass damage to a DamageReceivingSystem,
 * while explosions push its rigidbody with a mass-dependent force and kill it. Its attack
 * animation event lowers the player health kept as a static value on GameManager. Death and
 * removal both set IsDestroying, which blocks a second kill and takes the enemy out of IsTargeted.
 * An enemy that falls below DeathHeightThreshold removes itself.
 */
using System;
using System.Collections.Generic;
using HitMasters3D.Entity;
using HitMasters3D.Infra;
using HitMasters3D.Manager;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.Animations;

namespace HitMasters3D.Presenter
{
    public class EnemyPresenter : CharacterPresenter, IExplosionResponsible, IPlatformTarget
    {
        public EnemyStateMachine EnemyStateMachine { get; private set; }
        public EnemyAnimationSystem AnimationSystem { get; private set; }
        public GroundingCheckSystem GroundingCheckSystem { get; private set; }

        /// <summary>
        /// Any state other than IdleState counts as acceptable, so this reads false until the state
        /// machine has left idle.
        /// </summary>
        public bool Acceptable => EnemyStateMachine.CurrentState is not IdleState;

        public bool Activated { get; private set; }
        public event Action BecameUnacceptable;
        public event Action Attacked;

        public bool CanAttack { get; set; }

        /// <summary>
        /// Read each frame by Update, which removes the enemy once it sinks 2 units below this
        /// height.
        /// </summary>
        public float DeathHeightThreshold { get; set; }

        [field: SerializeField] public Rigidbody BodyRigidbody { get; private set; }

        [SerializeField] private Transform body;

        [SerializeField] private Transform sensitivePart;

        public Transform SensitivePart => sensitivePart;

        protected DamageReceivingSystem _damageSystem;

        /// <summary>
        /// Filled in Init from the children of the "AimHelpers" child; these constraints are
        /// switched on together and off together.
        /// </summary>
        private ParentConstraint[] _parentConstraints;

        /// <summary>
        /// Set only by Init(PlayerPresenter); while it is unset, IsTargeted stays false.
        /// </summary>
        private PlayerPresenter _player;

        /// <summary>
        /// The Animator bool the enemy's driving animation plays by.
        /// </summary>
        public static int AnimatorParameterIsDriving { get; } = Animator.StringToHash("IsDriving");

        /// <summary>
        /// The enemy last marked by a killing hit.
        /// </summary>
        public static CharacterPresenter DamagedCharacter { get; set; }

        /// <summary>
        /// Health the player loses to one strike.
        /// </summary>
        [field: SerializeField] public float Damage { get; private set; } = 20f;

        [field: SerializeField] public float MoveSpeed { get; private set; } = 3.5f;

        public EnemyWeapon Weapon { get; private set; }

        public DamageReceivingSystem HitController => _damageSystem;

        /// <summary>
        /// True once the enemy died or is being removed.
        /// </summary>
        public bool IsDestroying { get; private set; }

        /// <summary>
        /// True while the player's shoot ray has one of the living enemy's parts among its
        /// potential targets.
        /// </summary>
        public bool IsTargeted => !IsDestroying && _player && _player.AccessibilityRay.potentialtargets.Exists(target => target && target.IsChildOf(transform));

        private Animator _currentAnimator => animator;

        /// <summary>
        /// The player must be stored before Init runs, so that IsTargeted can read its shoot ray
        /// from the start.
        /// </summary>
        public void Init(PlayerPresenter player)
        {
            _player = player;
            Init();
        }

        /// <summary>
        /// Dereferences _damageSystem, which OnEnable assigns, so this needs the component to have
        /// been enabled first.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // Only the damaging flag of the four GameManager preferences is used here; it turns
            // damage processing on or off for this enemy.
            var (healthBarCreation, rendering, damaging, activating) = GameManager.Instance.BotEnemyHealthBarPreferences;

            _damageSystem.IsDamagingSystemActive = damaging;

            // Aim helpers follow their parents while the enemy waits; Activate and
            // DeactivateAimHelpers stop that.
            _parentConstraints = transform.Find("AimHelpers").GetComponentsInChildren<ParentConstraint>();
            SetActiveAimHelpersFollowingParent(true);

            // Each helper receives this presenter, so it must be fully set up before the helpers
            // are created.
            EnemyStateMachine = new EnemyStateMachine(this);
            AnimationSystem = new EnemyAnimationSystem(this);
            GroundingCheckSystem = new GroundingCheckSystem(this);
            Weapon = new EnemyWeapon(this);
        }

        /// <summary>
        /// A stopped enemy waits to be activated again.
        /// </summary>
        public override void StopMoving(bool hide)
        {
            Activated = false;
            // The null-conditional lets this run before Init has created the state machine.
            EnemyStateMachine?.StopActiveState();
            base.StopMoving(hide);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _currentAnimator?.SetBool(AnimatorParameterIsDriving, true);

            // A FinishTriggerChecker is added only to untagged objects; Activate destroys it
            // again.
            FinishTriggerChecker activitySource = tag == "Untagged" ? gameObject.AddComponent<FinishTriggerChecker>() : GetComponent<FinishTriggerChecker>();

            _damageSystem = GetComponent<DamageReceivingSystem>();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected virtual void OnBodyPartHitting(BodyPart.Type type)
        {
            // Only two effect messages do anything; any other result leaves the enemy untouched.
            switch (GameManager.Instance.TryIllustrateBodyPartTypeToHittingEffectMessage(type))
            {
                case DamageReceivingSystem.HittingEffectMessage.PROJECTILESHIT:

                    TakeDamage(type);

                    break;

                case DamageReceivingSystem.HittingEffectMessage.ENEMYKILLED:

                    // The static marker is set before damage is applied, so it already points at
                    // this enemy while the killing hit is processed.
                    DamagedCharacter = this;

                    TakeDamage(type);

                    break;
            }
        }

        protected override void Start()
        {
            base.Start();

            SetHealthy();

            Transform target = transform;

            // The "Enemy" tag decides whether a new DamageReceivingSystem is added, and then
            // stored in _damageSystem, or the existing one is used.
            bool hasTag = target.CompareTag("Enemy");

            // The capsule's height is what gets passed to the damage system's Init.
            float width = transform.Find("Body").gameObject.GetComponent<CapsuleCollider>().height;


            DamageReceivingSystem damageReceivingSystem = hasTag ? _damageSystem = target.gameObject.AddComponent<DamageReceivingSystem>() : target.GetComponent<DamageReceivingSystem>();

            // Enabled in football mode, or for any object not tagged "BotCarNoDriver".
            damageReceivingSystem.enabled = GameManager.Instance.PlayerPresenter is FootballPlayerPresenter || !target.gameObject.CompareTag("BotCarNoDriver");

            damageReceivingSystem.Init(this, width, GameManager.IsHardMode, GameManager.Instance.PlayerPresenter is FootballPlayerPresenter);
        }

        private void SetActiveAimHelpersFollowingParent(bool value)
        {
            foreach (ParentConstraint parentConstraint in _parentConstraints)
                parentConstraint.constraintActive = value;
        }

        public void DeactivateAimHelpers() => SetActiveAimHelpersFollowingParent(false);

        /// <summary>
        /// A body already dead (or removed) is only pushed: it dies, and scores, once.
        /// </summary>
        private void Died()
        {
            if (!IsDestroying)
                Kill();
        }

        public void Response(Vector3 forceDirection)
        {
            // Picks one of three force multipliers by body mass: for example, a mass of 300 fails
            // the first check and passes the second, so it uses the 200-to-350 kg multiplier.
            // Every branch then kills the enemy.
            float mass = BodyRigidbody.mass;

            if (mass <= 200.0f)
            {
                PushBody(forceDirection, BotExplosionsPreferences.RocketForceLessThan200KgMultiplier);

                Died();
            }
            else if (mass <= 350.0f)
            {
                PushBody(forceDirection, BotExplosionsPreferences.RocketForce200To350KgMultiplier);

                Died();
            }
            else
            {
                PushBody(forceDirection, BotExplosionsPreferences.RocketForceMoreThan350KgMultiplier);

                Died();
            }
        }

        private void PushBody(Vector3 direction, float forceMultiplier)
        {
            // ForceMode.Force spreads the push over the physics step, so the result depends on the
            // rigidbody's mass.
            BodyRigidbody.AddForce(direction * forceMultiplier, ForceMode.Force);
        }

        public override void Activate()
        {
            Activated = true;

            SetActiveAimHelpersFollowingParent(false);

            FinishTriggerChecker trigger = GetComponent<FinishTriggerChecker>();

            // Removes the trigger checker that OnEnable may have added, so an active enemy no
            // longer carries it.
            if (trigger) Destroy(trigger);

            if (GameManager.Instance.PlayerPresenter)
            {
                // Clears the player's potential-target list. The outer loop runs over a ToArray
                // snapshot, and each entry is removed from the live list by the inner pass. Once
                // an entry is removed, the inner enumeration throws on its next step, and the
                // catch moves on to the next snapshot entry. With [A, B], A is removed on the
                // first pass and B on the second. Destroyed entries, which compare equal to null,
                // are skipped and stay in the list.
                foreach (Transform snapshotTarget in GameManager.Instance.PlayerPresenter.AccessibilityRay.GetComponent<ShootRayChecker>().potentialtargets.ToArray())
                {
                    if (null == snapshotTarget) continue;

                    try
                    {
                        foreach (Transform target in GameManager.Instance.PlayerPresenter.AccessibilityRay.GetComponent<ShootRayChecker>().potentialtargets)
                        {
                            if (null == target)
                            {
                                continue;
                            }

                            Transform targetTransform = target.transform;

                            if (null == targetTransform)
                                continue;

                            if (targetTransform.Equals(snapshotTarget) || snapshotTarget.Equals(targetTransform))
                            {
                                GameManager.Instance.PlayerPresenter.AccessibilityRay.GetComponent<ShootRayChecker>().potentialtargets.Remove(target);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            // The pursuit state is set last, after targeting has been cleared.
            EnemyStateMachine.EnemyStateMachineController.State = new SeekAndDestroyState(this);
        }

        protected override void OnDied()
        {
            base.OnDied();
            // Set after base.OnDied, and before scoring, so Died cannot call Kill again.
            IsDestroying = true;
            EnemyStateMachine?.StopActiveState();

            GameManager.Instance.IncrementPlayerScore();

            GameManager.Instance.PlayerPresenter.ProcessDeadBody(this);
        }

        public void OnAttackAnimationSpecificKey()
        {
            var forward = transform.forward;

            var currentPos = transform.position;

            // The strike sphere sits 1.5 up and 1.5 ahead, with radius 1.5. An enemy at (0,0,0)
            // facing +z checks the sphere centred at (0,1.5,1.5).
            Vector3 position = new Vector3(currentPos.x, currentPos.y + 1.5f, currentPos.z) + forward * 1.5f;

            List<Collider> currentOverlaps = new List<Collider>(Physics.OverlapSphere(position, 1.5f));

            for (int i = 0; i < currentOverlaps.Count; i++)
            {
                Collider currentCollider = currentOverlaps[i];

                // A collider belongs to the player when its grandparent carries PlayerPresenter.
                Transform parentOfCurrentCollider = currentCollider.transform.parent?.parent;

                if (currentCollider != null && parentOfCurrentCollider != null && parentOfCurrentCollider.gameObject.GetComponent<PlayerPresenter>() != null)
                {
                    BodyPart bodyPart = currentCollider.gameObject.GetComponent<BodyPart>();

                    var bodyType = bodyPart.type;

                    var person = bodyPart.person;

                    var health = GameManager.HardModePlayerHealth;

                    // One strike costs Damage once, however many player colliders the sphere
                    // holds: the first one found takes it.
                    health -= Damage;

                    // Player health is shared static state: with the default Damage of 20, a
                    // player at 100 drops to 80.
                    GameManager.HardModePlayerHealth = health;

                    GameManager.Instance.PlayerHealthBarPreferences.Item2(health);

                    var playerPresenter = parentOfCurrentCollider.GetComponent<PlayerPresenter>();

                    var currentPositionOfPlayer = playerPresenter.transform.position;

                    // The reaction point takes its x and z from the sphere centre and its height
                    // from the player's position plus 1.5.
                    Vector3 strikingPoint = new Vector3(position.x, currentPositionOfPlayer.y + 1.5f, position.z);

                    playerPresenter.ResmobilizeMovement();

                    // At zero or below, the player is made unmovable; otherwise the damage is
                    // applied as partially recoverable at the striking point.
                    if (GameManager.HardModePlayerHealth <= 0.0f)
                    {
                        playerPresenter.ShakeCamera();

                        playerPresenter.ProcessBecomingUnmovable(bodyType, person);
                    }
                    else
                    {
                        playerPresenter.ProcessPartiallyRecoverableDamage(strikingPoint, currentPositionOfPlayer, bodyType, person);
                    }

                    break;
                }
            }

            // The weapon's strike runs whether or not the player was hit.
            Weapon.OnStrike();
        }

        protected virtual void TakeDamage(BodyPart.Type bodyType)
        {
            // Every accepted hit passes the same amount, 2, together with the body part that was
            // hit.
            _damageSystem.ProcessDamage(2, bodyType);
        }

        protected override void OnBodyPartHit(BodyPart.Type type, Vector3 position, BodyPart.Person person)
        {
            // Only the head, hips, pelvis and chest cause damage; hits on any other part are
            // ignored.
            switch (type)
            {
                case BodyPart.Type.Head:
                case BodyPart.Type.Hips:
                case BodyPart.Type.Pelvis:
                case BodyPart.Type.Chest:

                    TakeDamage(type);

                    break;

                default:

                    break;
            }
        }

        private void Update()
        {
            // For example, with a threshold of 0 the enemy is removed once its y reaches -2 or
            // lower.
            if (transform.position.y <= DeathHeightThreshold - 2.0f)
                Remove();
        }

        public void Remove()
        {
            // Only "Enemy"-tagged objects are removed, and in football mode nothing happens.
            if (transform.CompareTag("Enemy"))
            {
                switch (GameManager.Instance.PlayerPresenter)
                {
                    case FootballPlayerPresenter presenter:

                        break;

                    default:

                        // Marked as destroying before the generator releases its path and its
                        // record, so IsTargeted reads false from here on.
                        IsDestroying = true;

                        GameManager.Instance.AppearingEnemyGenerator.DisposePath(this);
                        GameManager.Instance.AppearingEnemyGenerator.DisposeEnemy(this);

                        Destroy(gameObject);

                        break;
                }
            }
        }
    }
}
