/*
 * Turns an animator state's enter and exit into C# events, so UI code learns when a show or hide
 * animation state starts and finishes. HideState and ShowState work the same way: Unity calls
 * their OnStateEnter and OnStateExit for the state they are attached to, and each raises OnBegin
 * or OnEnd.
 */
using System;
using UnityEngine;

namespace Module.Ui
{
    public class HideState : StateMachineBehaviour
    {
        /// <summary>
        /// Raised through the null-conditional operator, so a state with no subscribers passes
        /// through without error.
        /// </summary>
        public event Action OnBegin;
        public event Action OnEnd;

        Animator animator;

        public void SetAnimator(Animator _animator)
        {
            animator = _animator;
        }

        public override void OnStateEnter(Animator _animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnBegin?.Invoke();
        }

        public override void OnStateExit(Animator _animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnEnd?.Invoke();
        }
    }

    public class ShowState : StateMachineBehaviour
    {
        public event Action OnBegin;
        public event Action OnEnd;

        Animator animator;

        bool wasExited;

        public void SetAnimator(Animator _animator)
        {
            animator = _animator;
        }

        public override void OnStateEnter(Animator _animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnBegin?.Invoke();
        }

        public override void OnStateUpdate(Animator _animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnStateExit(Animator _animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnEnd?.Invoke();
        }
    }
}
