/*
 * Base for wrappers around a Unity Animator keyed by parameter hashes. Subclasses fill the hash
 * list that Stop switches off, and the setters do nothing once the animator is missing or
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HitMasters3D.Systems
{
    public abstract class AnimationSystem<T> where T : AnimationState
    {
        public T AnimationState { get; protected set; }

        protected Animator _animator;
        protected List<int> _hashes;

        protected AnimationSystem(Animator animator, T animationState)
        {
            _animator = animator;
            AnimationState = animationState;
            // The list must exist before InitHashes, which runs from this constructor and so
            // before any subclass constructor body.
            _hashes = new List<int>();
            InitHashes();
        }

        public void SetBoolState(int hash, bool value)
        {
            if (_animator)
                _animator.SetBool(hash, value);
        }

        public void TriggerState(int hash)
        {
            if (_animator)
                _animator.SetTrigger(hash);
        }

        /// <summary>
        /// Turns every bool state of this system off.
        /// </summary>
        public void Stop()
        {
            foreach (var hash in _hashes)
                SetBoolState(hash, false);
        }

        protected abstract void InitHashes();
    }
}
