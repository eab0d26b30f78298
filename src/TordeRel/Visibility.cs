using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Shows or hides the direct children of its GameObject; the GameObject itself stays active.
    /// Registered VisibilityAnimators may keep the children active until a hide animation ends.
    /// With invert set it shows them when its condition is false, as Interactability inverts.
    /// </summary>
    public class Visibility : InitializationBehaviour
    {
        [SerializeField]
        private bool invert;

        private readonly List<VisibilityAnimator> animators = new List<VisibilityAnimator>();
        private int runningAnimationCount;
        private bool isStartingAnimations;
        private bool? isVisible;
        private bool areChildrenVisible;

        /// <summary>
        /// Null until the first SetVisible.
        /// </summary>
        public bool? IsVisible
        {
            get { return isVisible; }
        }

        /// <summary>
        /// True while the children are active, which includes a running hide animation.
        /// </summary>
        public bool AreChildrenVisible
        {
            get { return areChildrenVisible; }
        }

        /// <summary>
        /// Does nothing when the value is unchanged, so it may be called every frame. The first
        /// call applies the state without animation.
        /// </summary>
        protected void SetVisible(bool visible)
        {
            visible ^= invert;
            if (isVisible == visible)
                return;

            bool isFirst = isVisible == null;
            isVisible = visible;

            // Children are shown before the animators start, so a show animation has something to
            // move.
            if (visible)
                SetChildrenVisible(true);

            isStartingAnimations = true;
            foreach (var animator in animators.ToArray())
            {
                if (!isFirst)
                    animator.StartAnimation(visible);
                else if (visible)
                    animator.Reset();
            }
            isStartingAnimations = false;

            if (!visible && runningAnimationCount == 0)
                SetChildrenVisible(false);

            SetChanged();
        }

        private void SetChildrenVisible(bool visible)
        {
            areChildrenVisible = visible;
            transform.SetChildrenActive(visible);
        }

        /// <summary>
        /// Called by an initialized, enabled animator. A late animator is brought to the shown
        /// pose when the children are already visible.
        /// </summary>
        internal void AddAnimator(VisibilityAnimator animator)
        {
            if (animators.Contains(animator))
                return;

            animators.Add(animator);
            if (isVisible == true)
                animator.Reset();
        }

        internal void RemoveAnimator(VisibilityAnimator animator)
        {
            animators.Remove(animator);
        }

        internal void OnAnimationRegistered()
        {
            runningAnimationCount++;
        }

        /// <summary>
        /// The children are deactivated when the last running animation of a hide ends.
        /// </summary>
        internal void OnAnimationUnregistered()
        {
            runningAnimationCount--;

            if (!isStartingAnimations && runningAnimationCount == 0 && isVisible == false && areChildrenVisible)
            {
                SetChildrenVisible(false);
                SetChanged();
            }
        }
    }
}
