using System.Collections;

namespace TordeRel
{
    /// <summary>
    /// Animates the show and hide of the Visibility found from its GameObject. While an animation
    /// is registered, the Visibility keeps its children active.
    /// </summary>
    public abstract class VisibilityAnimator : InitializationBehaviour
    {
        protected Visibility _visibility;

        private bool isAnimationRegistered;

        protected override IEnumerable AwakeEx()
        {
            return WaitAll(base.AwakeEx(), GetService(out _visibility));
        }

        protected override void OnEnableEx()
        {
            base.OnEnableEx();
            _visibility.AddAnimator(this);
        }

        protected override void OnDisableEx()
        {
            StopAnimation();
            _visibility.RemoveAnimator(this);
            base.OnDisableEx();
        }

        public virtual void StartAnimation(bool isVisible)
        {
        }

        protected virtual void StopAnimation()
        {
            UnregisterAnimation();
        }

        /// <summary>
        /// Snaps to the shown pose without animating.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Marks an animation as running; calling it again has no further effect.
        /// </summary>
        protected void RegisterAnimation()
        {
            if (isAnimationRegistered)
                return;

            isAnimationRegistered = true;
            _visibility.OnAnimationRegistered();
        }

        /// <summary>
        /// Marks the animation as ended; does nothing when none is registered.
        /// </summary>
        protected void UnregisterAnimation()
        {
            if (!isAnimationRegistered)
                return;

            isAnimationRegistered = false;
            _visibility.OnAnimationUnregistered();
        }
    }
}
