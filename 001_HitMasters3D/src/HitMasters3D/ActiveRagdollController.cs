/*
 * Switches a character between following its animation and acting as a physics ragdoll, and keeps
 * the two skeletons in step. Awake pairs each ragdoll rigidbody, by index, with the static bone of
 * the same name. SetRagdoll and TurnOffActiveRagdollAndFollowAnimation flip together the slave
 * controller, the animation colliders, the joint settings and the kinematic and gravity flags of
 * every ragdoll body. While the bodies are non-kinematic, LateUpdate copies the ragdoll pose back
 * onto the static skeleton. JoitData stores limit and axis values that are written onto a
 * ConfigurableJoint on request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace HitMasters3D {
    [RequireComponent(typeof(Rigidbody))]
    public class ActiveRagdollController : MonoBehaviour {
        [SerializeField] private Transform staticSkeleton = null;
        [SerializeField] private Transform ragdollSkeleton = null;
        [SerializeField] private SlaveController slaveController = null;

        [SerializeField] private bool work = false;
        [SerializeField] private bool pauseOnDisablingWork = false;

        [SerializeField] private List<JoitData> _jointsDataForAnimationFollowing = null;
        [SerializeField] private List<JoitData> _jointsDataDefault = null;

        /// <summary>
        /// Filled in Awake; index i here, in _ragdollSkeletonBones and in _staticSkeletonBones all
        /// refer to the same bone pair.
        /// </summary>
        private Rigidbody[] ragdollSkeletonRigidbodies = null;

        private Transform[] _staticSkeletonBones = null;
        private Transform[] _ragdollSkeletonBones = null;

        private Animator _animator = null; 

        /// <summary>
        /// The colliders that stand for the body while it follows the animation; off while it is
        /// a ragdoll.
        /// </summary>
        private Collider[] _colliders = new Collider[0];

        private void Awake() {
            _animator = GetComponent<Animator>();

            // Every ragdoll rigidbody's bone, and the static bone of the same name.
            ragdollSkeletonRigidbodies = ragdollSkeleton.GetComponentsInChildren<Rigidbody>();
            _ragdollSkeletonBones = Array.ConvertAll(ragdollSkeletonRigidbodies, body => body.transform);
            Transform[] staticBones = staticSkeleton.GetComponentsInChildren<Transform>();
            // The first static bone with a matching name wins, so bone names should be unique; an
            // entry stays null when no static bone has that name.
            _staticSkeletonBones = Array.ConvertAll(_ragdollSkeletonBones, bone => Array.Find(staticBones, staticBone => staticBone.name == bone.name));
        }

        public void SetColliders(Collider[] colliders) {
            _colliders = colliders;
        }

        private void SetCollidersEnabled(bool value) {
            foreach(Collider bodyCollider in _colliders) {
                bodyCollider.enabled = value;
            }
        }

        private void Start() {
            // Start runs after Awake, so the body arrays already exist when the character begins
            // in the animation-following state.
            TurnOffActiveRagdollAndFollowAnimation();
        }

        private void LateUpdate() { 
            // Only the first body is checked, which works because the state methods set every
            // body's flag together; it needs at least one ragdoll rigidbody.
            if(ragdollSkeletonRigidbodies[0].isKinematic == false) {
                SyncRagdollBonesPositions();
            }
        }

        /// <summary>
        /// Copies local pose rather than world pose, so the static bones take the ragdoll's shape
        /// relative to their own parents.
        /// </summary>
        private void SyncRagdollBonesPositions() {
            for(int i = 0; i < ragdollSkeletonRigidbodies.Length; i++) {
                _staticSkeletonBones[i].localPosition = _ragdollSkeletonBones[i].localPosition;
                _staticSkeletonBones[i].localRotation = _ragdollSkeletonBones[i].localRotation;
            }

            // Moves this object to where physics carried the ragdoll root, then zeroes the root's
            // local offset so that the same displacement is not applied twice when the ragdoll is
            // a child of this object.
            transform.position = ragdollSkeleton.position;
            ragdollSkeleton.localPosition = new Vector3();
        }

        /// <summary>
        /// Hands the body over to physics: the slave controller stops, the animation colliders
        /// switch off, the free-limb joint settings apply, and the bodies fall under gravity.
        /// </summary>
        public void SetRagdoll() {
            slaveController.SwitchSlaveState(false);
            SetCollidersEnabled(false);

            SetJointsData(_jointsDataDefault);

            for(int i = 0; i < ragdollSkeletonRigidbodies.Length; i++) {
                ragdollSkeletonRigidbodies[i].useGravity = true;
                ragdollSkeletonRigidbodies[i].isKinematic = false;
            }
        }

        /// <summary>
        /// The reverse of SetRagdoll: bodies go kinematic without gravity, so LateUpdate stops
        /// copying the pose and the animation drives the character again.
        /// </summary>
        public void TurnOffActiveRagdollAndFollowAnimation() {
            slaveController.SwitchSlaveState(true);
            SetCollidersEnabled(true);

            SetJointsData(_jointsDataForAnimationFollowing);

            for(int i = 0; i < ragdollSkeletonRigidbodies.Length; i++) {
                ragdollSkeletonRigidbodies[i].useGravity = false;
                ragdollSkeletonRigidbodies[i].isKinematic = true;
            }
        }

        public void Enable() {
            work = true;

            // The Animator here is the one on the static skeleton, which is not necessarily the
            // one Awake cached from this object.
            if(pauseOnDisablingWork) {
                staticSkeleton.GetComponent<Animator>().enabled = true;
            }
        }

        public void Disable() {
            work = false;

            if(pauseOnDisablingWork) {
                staticSkeleton.GetComponent<Animator>().enabled = false;
            }
        }

        /// <summary>
        /// Context menu helper that builds one entry per bone pair, taking the joint from the
        /// static bone; the limits and axes stay zero until edited in the Inspector. It depends on
        /// the bone pairing that Awake builds.
        /// </summary>
        [ContextMenu("InitJointsDataForAnimationFollowing")]
        private void InitJointsDataForAnimationFollowing() {
            List<JoitData> jointList = new List<JoitData>();

            for(int i = 0; i < ragdollSkeletonRigidbodies.Length; i++) {
                JoitData jointData = new JoitData();

                jointData.joint = _staticSkeletonBones[i].GetComponent<ConfigurableJoint>();
                jointList.Add(jointData);
            }

            _jointsDataForAnimationFollowing = jointList;
        }

        [ContextMenu("InitJointsDataDefault")]
        private void InitJointsDataDefault() {
            List<JoitData> jointList = new List<JoitData>();

            for(int i = 0; i < ragdollSkeletonRigidbodies.Length; i++) {
                JoitData jointData = new JoitData();

                jointData.joint = _staticSkeletonBones[i].GetComponent<ConfigurableJoint>();
                jointList.Add(jointData);
            }

            _jointsDataDefault = jointList;
        }

        [ContextMenu("SetJointsDataToDefault")]
        public void SetJointsDataToDefault() {
            SetJointsData(_jointsDataDefault);
        }

        [ContextMenu("SetJointsDataToAnimationFollowing")]
        public void SetJointsDataToAnimationFollowing() {
            SetJointsData(_jointsDataForAnimationFollowing);
        }

        /// <summary>
        /// Applies each stored entry to its own joint in list order.
        /// </summary>
        private void SetJointsData(List<JoitData> jointsData) {
            jointsData.ForEach(data => data.SetJointData());
        }
    }

    [Serializable]
    public class JoitData {
        public ConfigurableJoint joint = null;

        [SerializeField] private float _angularZLimit = 0;
        [SerializeField] private float _angularYLimit = 0;
        [SerializeField] private float _highAngularXLimit = 0;
        [SerializeField] private float _lowAngularXLimit = 0;

        [SerializeField] private Vector3 _axis = new Vector3();
        [SerializeField] private Vector3 _secondaryAxis = new Vector3();

        /// <summary>
        /// Each limit is a new SoftJointLimit with only limit set, so bounciness and
        /// contactDistance go back to zero on every call. The joint field must be assigned first.
        /// </summary>
        public void SetJointData() {
            joint.angularZLimit = new SoftJointLimit() { limit = _angularZLimit };
            joint.angularYLimit = new SoftJointLimit() { limit = _angularYLimit };
            joint.highAngularXLimit = new SoftJointLimit() { limit = _highAngularXLimit };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = _lowAngularXLimit };

            joint.axis = _axis;
            joint.secondaryAxis = _secondaryAxis;
        }
    }
}
