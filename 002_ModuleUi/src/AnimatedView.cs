/*
 * Drives a UI view's show and hide through Animator triggers, relaying begin and end signals from
 * animator state objects to one-shot callbacks and events. Show subscribes to the show and hide
 * state lists, fires the show trigger and enables the canvas. Hide blocks input and fires the hide
 * trigger. When a hide state ends, EndHide unsubscribes, runs the hide-end callbacks, disables the
 * canvas and destroys the game object, so a view is not reused after a completed hide. Subclasses
 * supply the trigger names and react to new data in OnDataSet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Module.Ui
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class AnimatedView : MonoBehaviour
    {
        public event Action<AnimatedView> OnShowBegin;

        public event Action<AnimatedView> OnShowEnd;

        public event Action<AnimatedView> OnHideBegin;

        public event Action<AnimatedView> OnHideEnd;

        [SerializeField]
        protected Animator mainAnimator = null;

        [SerializeField]
        protected Canvas mainCanvas = null;

        [SerializeField]
        private List<ShowState> showStates = null;

        [SerializeField]
        private List<HideState> hideStates = null;

        protected Action<AnimatedView> showBeginCallback = null;

        protected Action<AnimatedView> showEndCallback = null;

        protected Action<AnimatedView> hideBeginCallback = null;

        protected Action<AnimatedView> hideEndCallback = null;

        /// <summary>
        /// Set by the first EndShow and never cleared here, so any later show begin or end state on
        /// this instance triggers no callbacks or events.
        /// </summary>
        private bool isShowEnded = false;

        protected object data;

        protected abstract string ShowKey { get; }

        protected abstract string HideKey { get; }

        public virtual void Show()
        {
            // Unscaled time keeps the show and hide animations running when Time.timeScale is
            // zero.
            mainAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
            // A screen shown again is subscribed once: EndHide would otherwise run once per Show.
            StateMachineUnsubscribeEvents();
            StateMachineSubscribeEvents();
            SetTrigger(ShowKey);
            mainCanvas.enabled = true;
        }

        /// <summary>
        /// Overwrites any hide-end callback set earlier through SetHideEndCallback or HideScreen.
        /// </summary>
        public void Hide(Action<AnimatedView> hidedCallback)
        {
            SetInputStateActive(false);
            hideEndCallback = hidedCallback;
            SetTrigger(HideKey);
        }

        public virtual void Hide()
        {
            SetInputStateActive(false);
            SetTrigger(HideKey);
        }

        /// <summary>
        /// Skips the hide animation and the hide-begin callback and runs EndHide at once. Unity
        /// destroys the object only at the end of the frame, so callers can still use it during
        /// this frame.
        /// </summary>
        public void HideImmediately()
        {
            EndHide();
        }

        public virtual void SetData(object dataToSet)
        {
            data = dataToSet;
            OnDataSet(dataToSet);
        }

        protected abstract void OnDataSet(object dataToSet);

        public virtual void Initialize()
        {
        }

        public virtual void Deinitialize()
        {
        }

        public void SetShowBeginCallback(Action<AnimatedView> callback)
        {
            showBeginCallback = callback;
        }

        public void SetShowEndCallback(Action<AnimatedView> callback)
        {
            showEndCallback = callback;
        }

        public void SetHideBeginCallback(Action<AnimatedView> callback)
        {
            hideBeginCallback = callback;
        }

        public void SetHideEndCallback(Action<AnimatedView> callback)
        {
            hideEndCallback = callback;
        }

        private void StateMachineSubscribeEvents()
        {
            showStates.ForEach(state =>
            {
                state.OnBegin += BeginShow;
                state.OnEnd += EndShow;
            });

            hideStates.ForEach(state =>
            {
                state.OnBegin += BeginHide;
                state.OnEnd += EndHide;
            });
        }

        private void StateMachineUnsubscribeEvents()
        {
            showStates.ForEach(state =>
            {
                state.OnBegin -= BeginShow;
                state.OnEnd -= EndShow;
            });

            hideStates.ForEach(state =>
            {
                state.OnBegin -= BeginHide;
                state.OnEnd -= EndHide;
            });
        }

        protected void SetTrigger(string key)
        {
            mainAnimator.SetTrigger(key);
        }

        /// <summary>
        /// Removes this view from UiEventSystem's handler list if it is there.
        /// </summary>
        protected void SetInputStateActive(bool active)
        {
            UiEventSystem.SetActive(active, this);
        }

        /// <summary>
        /// Each per-instance callback runs once and is then cleared. The OnShowBegin event is also
        /// cleared after firing, so its subscribers are called only once.
        /// </summary>
        private void BeginShow()
        {
            if (isShowEnded)
                return;

            if (showBeginCallback != null)
            {
                showBeginCallback(this);
                showBeginCallback = null;
            }

            OnShowBegin?.Invoke(this);
            OnShowBegin = null;
        }

        /// <summary>
        /// Unlike OnShowBegin, OnShowEnd keeps its subscribers; isShowEnded is what stops it from
        /// firing twice.
        /// </summary>
        private void EndShow()
        {
            if (isShowEnded)
                return;

            if (showEndCallback != null)
            {
                showEndCallback(this);
                showEndCallback = null;
            }

            OnShowEnd?.Invoke(this);

            isShowEnded = true;
        }

        /// <summary>
        /// There is no isShowEnded-style guard here, so every hide-begin state entry reaches this
        /// method, but the callback and OnHideBegin are cleared after the first.
        /// </summary>
        private void BeginHide()
        {
            if (hideBeginCallback != null)
            {
                hideBeginCallback(this);
                hideBeginCallback = null;
            }

            OnHideBegin?.Invoke(this);
            OnHideBegin = null;
        }

        private void EndHide()
        {
            // Unsubscribing first keeps a further state end from calling EndHide on a view that is
            // already being destroyed.
            StateMachineUnsubscribeEvents();

            if (hideEndCallback != null)
            {
                hideEndCallback(this);
                hideEndCallback = null;
            }

            OnHideEnd?.Invoke(this);

            mainCanvas.enabled = false;

            Destroy(gameObject);
        }
    }

    public static class UiEventSystem
    {
        private static List<object> handlers;

        private static EventSystem eventSystem;

        static UiEventSystem()
        {
            handlers = new List<object>(10);
        }

        /// <summary>
        /// Removes the first entry that is reference-equal to handler and then stops; if none
        /// matches, nothing changes.
        /// </summary>
        public static void SetActive(bool active, object handler)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i] == handler)
                {
                    handlers.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
