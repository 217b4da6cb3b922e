/*
 * Makes an object pulse in size for as long as it is active. The scale it has when Start runs is
 * the base. The pulse first eases from base times maxScaleFactor down to the base, then back up,
 * each half taking speed seconds. AddComponent attaches the scaler and calls Init at once, before
 * Start, so the coroutine uses the passed values rather than serialized ones.
 */
using System.Collections;
using UnityEngine;

namespace HitMasters3D.Component
{
    public class TransformScaler : MonoBehaviour
    {
        [SerializeField] private float maxScaleFactor;
        [SerializeField] private float speed;

        private Transform _transform;

        /// <summary>
        /// For example, MapProgressComponent passes 1.25 and 1.25, so each level mark grows to 125%
        /// and back over 2.5 seconds.
        /// </summary>
        public static TransformScaler AddComponent(GameObject gameObject, float maxScaleFactor, float speed)
        {
            var transformScaler = gameObject.AddComponent<TransformScaler>();
            transformScaler.Init(maxScaleFactor, speed);
            return transformScaler;
        }

        private void Awake()
        {
            _transform = transform;
        }
        
        public void Init(float maxScaleFactor, float speed)
        {
            this.maxScaleFactor = maxScaleFactor;
            this.speed = speed;
        }

        private void Start()
        {
            StartCoroutine(ScalingRoutine());
        }

        private IEnumerator ScalingRoutine()
        {
            // Both ends come from the scale when Start runs, so a scale change made after Start is
            // overwritten by the next frame.
            Vector3 upScale = _transform.localScale * maxScaleFactor;
            Vector3 downScale = _transform.localScale;
            float t = 0f;

            while (true)
            {
                while (t < 1f)
                {
                    // Clamping makes the last step land exactly on 1. With speed 1.25 and
                    // deltaTime 0.02, t rises by 0.016 per frame, so a half cycle takes 63 frames.
                    // A speed of 0 makes the step infinite, so t jumps to 1 and each half takes
                    // one frame.
                    if (t + Time.deltaTime / speed <= 1f)
                        t += Time.deltaTime / speed;
                    else
                        t = 1f;

                    _transform.localScale = Vector3.Lerp(upScale, downScale, t);
                    yield return null;
                }

                _transform.localScale = downScale;

                t = 0f;

                while (t < 1f)
                {
                    if (t + Time.deltaTime / speed <= 1f)
                        t += Time.deltaTime / speed;
                    else
                        t = 1f;

                    _transform.localScale = Vector3.Lerp(downScale, upScale, t);
                    yield return null;
                }

                _transform.localScale = upScale;

                t = 0f;
            }
        }
    }
}
