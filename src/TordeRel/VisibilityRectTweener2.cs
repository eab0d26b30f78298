using System;
using System.Collections;
using UnityEngine;
using TordeRel.Coroutines.CustomCoroutines;

namespace TordeRel
{
    /// <summary>
    /// Slides its RectTransform in from an offset when shown and out to it when hidden.
    /// </summary>
    public class VisibilityRectTweener2 : VisibilityAnimator
    {
        /// <summary>
        /// Offset of the hidden pose from the shown anchored position.
        /// </summary>
        [SerializeField]
        private Vector2 hiddenOffset = new Vector2(0f, -100f);

        [SerializeField]
        private float duration = 0.25f;

        private RectTransform rectTransform;
        private Vector2 shownPosition;
        private CoroutineEx coroutine;

        public event Action FadeStarted;
        public event Action FadeInCompleted;

        protected override IEnumerable AwakeEx()
        {
            rectTransform = GetComponent<RectTransform>();
            shownPosition = rectTransform.anchoredPosition;
            return base.AwakeEx();
        }

        public override void StartAnimation(bool isVisible)
        {
            base.StartAnimation(isVisible);

            // A show that does not interrupt a running tween starts from the hidden pose.
            if (isVisible && coroutine == null)
                rectTransform.anchoredPosition = shownPosition + hiddenOffset;

            StopTween();
            RegisterAnimation();
            if (FadeStarted != null)
                FadeStarted();
            coroutine = StartCoroutine(Tween(isVisible));
        }

        protected override void StopAnimation()
        {
            StopTween();
            base.StopAnimation();
        }

        public override void Reset()
        {
            StopTween();
            UnregisterAnimation();
            rectTransform.anchoredPosition = shownPosition;
            base.Reset();
        }

        private void StopTween()
        {
            if (coroutine != null)
            {
                coroutine.Stop();
                coroutine = null;
            }
        }

        /// <summary>
        /// Uses unscaled time, so the tween also ends while the game is paused.
        /// </summary>
        private IEnumerable Tween(bool isVisible)
        {
            Vector2 from = rectTransform.anchoredPosition;
            Vector2 to = isVisible ? shownPosition : shownPosition + hiddenOffset;
            float time = 0f;

            while (time < duration)
            {
                yield return null;
                time += Time.unscaledDeltaTime;
                rectTransform.anchoredPosition = Vector2.Lerp(from, to, Mathf.Clamp01(time / duration));
            }

            coroutine = null;
            UnregisterAnimation();
            if (isVisible && FadeInCompleted != null)
                FadeInCompleted();
        }
    }
}
