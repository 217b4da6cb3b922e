using System.Collections.Generic;
using UnityEngine;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// T fixes which AnimationState type this system exposes.
    /// </summary>
    public abstract class AnimationSystem<T> where T : AnimationState
    {
        public T AnimationState { get; protected set; }

        protected Animator _animator;
        protected List<int> _hashes;

        /// <summary>
        /// Hashes are Animator parameter IDs, such as those from Animator.StringToHash.
        /// </summary>
        public void SetBoolState(int hash, bool value)
        {
        }

        public void TriggerState(int hash)
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Each subclass supplies its own hash set here.
        /// </summary>
        protected abstract void InitHashes();
    }
}
