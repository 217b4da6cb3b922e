/*
 * Base for characters that take hits, lose health and fall into a ragdoll when they die. Init
 * builds the state machine, animation, face, movement and ragdoll helpers and must run before
 * Activate, which starts the state machine and creates the health pool. OnEnable subscribes to the
 * WasHit event of every child BodyPart. Hits on the head, body or a limb spawn a particle, deal
 * damage and push a rigidbody, and hits on enemy parts are raised again through BodyPartHit. When
 * health runs out, Kill ragdolls the character, hands gravity to its parts, drops the hit
 * subscriptions and raises Killed.
 */
using System;
using System.Linq;
using Cinemachine;
using HitMasters3D.Model;
using HitMasters3D.Service;
using HitMasters3D.Systems;
using Timers;
using UnityEngine;
using UnityEngine.AI;
using CharacterData = HitMasters3D.Model.CharacterData;

namespace HitMasters3D.Presenter
{
    [RequireComponent(typeof(CapsuleCollider))]
    public abstract class CharacterPresenter : MonoBehaviour , IKillable, ITickable, IUtilizable
    {
        #region Attributes

        [SerializeField] protected Animator animator;

        public HealthSystem HealthSystem;
        [field: SerializeField] public SlaveController SlaveController { get; private set; }
        [field: SerializeField] public MasterController MasterController { get; private set; }

        [field: SerializeField] public SkinnedMeshRenderer SkinnedMeshRenderer { get; private set; }

        [SerializeField] private int maxHealth;

        [SerializeField] protected Rigidbody _bodyPartToPush;
        protected NavMeshAgent _navMeshAgent;

        protected System.Collections.Generic.List<BodyPart> _parts=new System.Collections.Generic.List<BodyPart>();

        [SerializeField] protected HitMasters3D.Model.CharacterData.CharacterName characterName;

        
        [SerializeField] private int faceMaterialIndex;

        protected BodyPart[] _bodyParts;
        
        private VFXSystem _vfxSystem;

        #region Properties

        public event Action<BodyPart.Type, Vector3, CharacterPresenter> BodyPartHit;

        public MovementSystem MovementSystem { get;private set; }
        public CharacterStateMachine CharacterStateMachine { get; private set; }
        public CharacterAnimationSystem CharacterAnimationSystem { get; private set; }
        public FaceSystem FaceSystem { get; private set; }

        public Transform Transform { get; private set; }

        public ActiveRagdollController ActiveRagdollController { get; private set; }

        public Animator Animator => animator;



        public event Action Killed;
    

        #endregion

        #endregion

        private bool _canOverridePartsGravity;
        
        /// <summary>
        /// Expects a VFXSystem in Context and an ActiveRagdollController on this object; the
        /// NavMeshAgent may be absent, which StartMoving tolerates.
        /// </summary>
        public virtual void Init()
        {
            Transform = transform;
            

            _vfxSystem=Context.GetService<VFXSystem>();
            
            _navMeshAgent = GetComponent<NavMeshAgent>();

            

            CharacterStateMachine = new CharacterStateMachine(this);

            CharacterAnimationSystem = new CharacterAnimationSystem(animator);

            CharacterAnimationSystem.SetParameterValue("Stance", (int)CharacterData.StanceState.Idle);


            FaceSystem = new FaceSystem(SkinnedMeshRenderer, faceMaterialIndex);

            ActiveRagdollController = GetComponent<ActiveRagdollController>();

            // The ragdoll controller is given only the collider found on the root object.
            ActiveRagdollController.SetColliders(new Collider[]{GetComponent<Collider>()});

             MovementSystem = new MovementSystem(_navMeshAgent);
        }


        public virtual void Activate()
        {
            CharacterStateMachine.Init();
            // Each call replaces the health pool with a full one at maxHealth, so activating a
            // character again restores it.
            HealthSystem=new HealthSystem(maxHealth);
            HealthSystem.Died += Kill;
        }

        /// <summary>
        /// A fresh HealthSystem at maxHealth; the character dies when it runs out.
        /// </summary>
        protected void SetHealthy()
        {
            HealthSystem = new HealthSystem(maxHealth);
            HealthSystem.Died += Kill;
        }

        /// <summary>
        /// The agent, if any, may move again.
        /// </summary>
        public void StartMoving()
        {
            if (_navMeshAgent)
                _navMeshAgent.isStopped = false;
        }

        public virtual void StopMoving(bool hide)
        {
            MovementSystem.Stop();

            if (hide)
                gameObject.SetActive(false);
        }

        protected virtual void OnEnable()
        {
            _bodyParts = GetComponentsInChildren<BodyPart>();
            foreach (var part in _bodyParts)
            {
                part.WasHit += OnBodyPartHit;
            }
        }

        protected virtual void OnDisable()
        {
            // Parts are queried again, so the handlers are released from the current children;
            // removing a handler that was never added does nothing.
            _bodyParts = GetComponentsInChildren<BodyPart>();
            foreach (var part in _bodyParts)
            {
                part.WasHit -= OnBodyPartHit;
            }
        }

        protected virtual void OnBodyPartHit(BodyPart.Type type, Vector3 position, BodyPart.Person person)
        {
            
            // Only Head, Body and Limb react; None, Hips, Pelvis and Chest fall through and are
            // ignored.
            switch (type)
            {
                case BodyPart.Type.Head:
                case BodyPart.Type.Body:
                case BodyPart.Type.Limb:
                    _vfxSystem.SpawnHitParticle(position);
                    HealthSystem.ApplyDamage(4);
                    
                    // The push points from the hit toward the character's root. A hit at (1,0,0)
                    // on a character at the origin gives (-1,0,0), an impulse of (-3,0,0).
                    Vector3 force = (transform.position - position).normalized;
                    _bodyPartToPush.AddForce(force * 3, ForceMode.Impulse);

                    // Damage and the push apply to every person kind, but BodyPartHit is raised
                    // only for parts marked Enemy.
                    if (person == BodyPart.Person.Enemy)
                    {
                     BodyPartHit?.Invoke(type,position,this);   
                    }
                
                    break;
            }
        }
        protected virtual void Start()
        {
             // _parts is filled here, after OnEnable, so OverrideBodyPartsGravity, OnDied and
             // Utilize reach no parts if they are called before Start.
             _parts =GetComponentsInChildren<BodyPart>().ToList();
        }


        /// <summary>
        /// Seconds a knocked-over character lies as a ragdoll before it follows its animation
        /// again.
        /// </summary>
        protected const float RagdollRecoveryDelay = 1f;

        /// <summary>
        /// Runs as a coroutine. It waits one frame, then RagdollRecoveryDelay seconds, before
        /// handing control back to the animation and calling onEnd.
        /// </summary>
        protected virtual System.Collections.IEnumerator DeactivateActiveRagdoll(Action onEnd)
        {
            yield return null;
            yield return new WaitForSeconds(RagdollRecoveryDelay);

            ActiveRagdollController.TurnOffActiveRagdollAndFollowAnimation();
            onEnd?.Invoke();
        }

        /// <summary>
        /// Back on its feet, the character stands idle.
        /// </summary>
        protected virtual void OnDeactivateActiveRagdollEnd()
        {
            CharacterAnimationSystem.SetBoolState(CharacterAnimationState.IdleState, true);
        }
        

        public void OverrideBodyPartsGravity(bool value)
        {
            _canOverridePartsGravity = value;
            // Sets the flag on every part collected in Start, and each part then applies the level
            // gravity itself in its FixedUpdate.
            _parts.ForEach(part => part.OverrideGravity = value);
        }
        

        public void Kill()
        {
            // Kill also answers Died; unsubscribed first, it runs once.
            HealthSystem.Died -= Kill;
            HealthSystem.Kill();
            // The order is OnDied, Utilize, then Killed, so listeners of Killed see a character
            // that is already ragdolled and no longer reacts to hits.
            OnDied();
            Utilize();
            Killed?.Invoke();
        }
        
        protected virtual void OnDied()
        {
            ActiveRagdollController.SetRagdoll();
            void AddBodyPartGravity(BodyPart part)
            {
                part.OverrideGravity = true;
            }

            _parts.ForEach(AddBodyPartGravity);
        }

        public void Utilize()
        {
            
            
            // Only the parts collected in Start are released; when OnDisable later removes the
            // same handlers, it has no effect.
            foreach (var part in _parts)
            {
                part.WasHit -= OnBodyPartHit;
            }
        }
        
    } 
}
