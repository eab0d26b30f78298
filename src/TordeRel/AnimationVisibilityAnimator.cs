/*
 * Plays show and hide transitions of a legacy Animation component by hand instead of letting the
 * component play them. On awake it strips every clip from the component, re-adds the autoplay clip
 * as an idle state on layer 0, and re-adds the two transition clips on layer 1 under
 * layer-suffixed names. StartAnimation picks the transition for the requested direction and starts
 * a coroutine that advances its time each frame and samples the pose. When the transition ends
 * while children are visible, the same coroutine carries on into an endless idle loop. CleanUp
 * ends a transition, and Reset jumps straight to the visible pose.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using TordeRel.Coroutines.CustomCoroutines;

namespace TordeRel
{
    [RequireComponent(typeof(Animation))]
    public class AnimationVisibilityAnimator : VisibilityAnimator
    {
        const int autoplayAnimationLayer = 0;
        const int visibilityAnimationLayer = 1;

        [SerializeField]
        AnimationClip becomingVisibleAnimation;
        [SerializeField]
        AnimationClip becomingInvisibleAnimation;

        Animation animationComponent;
        CoroutineEx coroutine;
        CoroutineEx idleCoroutine;

        AnimationState becomingVisibleState;
        AnimationState idleState;
        AnimationState becomingInvisibleState;

        AnimationState currentState;

        protected override IEnumerable AwakeEx()
        {
            animationComponent = GetComponent<Animation>();

            // The component is stopped and disabled, and all its clips are removed, so nothing
            // plays on its own; only the states created below are sampled.
            animationComponent.Stop();
            animationComponent.enabled = false;
            // The states are copied into an array first, so clips can be removed without changing
            // the collection being enumerated.
            var states = animationComponent.Cast<AnimationState>().ToArray();
            for (int i = 0; i < states.Length; i++)
            {
                animationComponent.RemoveClip(states[i].clip);
            }

            if (animationComponent.playAutomatically && animationComponent.clip != null)
            {
                // The autoplay clip keeps its own wrap mode and becomes the idle loop, which runs
                // on the lower layer beneath the transitions.
                idleState = CreateState(animationComponent.clip, autoplayAnimationLayer, animationComponent.clip.wrapMode);

                // make sure autoplay is handled manually
                animationComponent.clip = null;
                animationComponent.playAutomatically = false;
            }

            if (becomingVisibleAnimation != null)
            {
                // ClampForever holds the last frame once time passes the clip's end, so the final
                // pose stays put.
                becomingVisibleState = CreateState(becomingVisibleAnimation, visibilityAnimationLayer, WrapMode.ClampForever);
            }
            if (becomingInvisibleAnimation != null)
            {
                becomingInvisibleState = CreateState(becomingInvisibleAnimation, visibilityAnimationLayer, WrapMode.ClampForever);
            }

            return base.AwakeEx();
        }

        AnimationState CreateState(AnimationClip clip, int layer, WrapMode wrapMode)
        {
            // For example, a clip named Fade on layer 1 is stored as Fade_Layer1. Using the same
            // clip as both the show and the hide animation gives the same name twice, so the
            // second call throws.
            var actualClipName = string.Concat(clip.name, "_Layer", layer);
            if (animationComponent.GetClip(actualClipName) != null)
                throw new System.InvalidOperationException();

            animationComponent.AddClip(clip, actualClipName);
            var state = animationComponent[actualClipName];

            state.wrapMode = wrapMode;
            // Only the idle state starts enabled; a transition state stays off until
            // SampleCurrentState turns it on.
            state.enabled = layer == autoplayAnimationLayer;
            state.weight = 1;
            state.layer = layer;

            return state;
        }

        public override void StartAnimation(bool isVisible)
        {
            base.StartAnimation(isVisible);

            // Any running transition is stopped and currentState cleared first. If there is no
            // clip for the requested direction, currentState stays null and nothing is registered
            // or started.
            CleanUp();

            if (isVisible && becomingVisibleState != null)
                currentState = becomingVisibleState;
            else if (!isVisible && becomingInvisibleState != null)
                currentState = becomingInvisibleState;

            if (currentState != null)
            {
                // The animation is registered only when a transition will actually run; CleanUp
                // unregisters it when the transition ends or is cut off.
                RegisterAnimation();
                coroutine = StartCoroutine(SampleCurrentState());
            }
        }

        protected override void StopAnimation()
        {
            CleanUp();

            base.StopAnimation();
        }

        IEnumerable SampleCurrentState()
        {
            // A running idle loop is stopped and its state disabled, so the idle layer does not
            // keep sampling alongside the transition.
            if(!idleCoroutine.IsFinished())
                idleCoroutine.Stop();

            idleCoroutine = null;
            if (idleState != null)
                idleState.enabled = false;

            currentState.enabled = true;
            currentState.normalizedTime = 0;
            animationComponent.Sample();

            // Time is advanced by hand from frame deltas. For example, a 0.5 s clip at 60 frames
            // per second samples about 30 frames before the loop ends.
            while (currentState.time < currentState.length)
            {
                yield return null;
                currentState.time += Time.deltaTime;
                animationComponent.Sample();
            }

            if (_visibility.AreChildrenVisible && idleState != null)
            {
                // The running coroutine is moved to idleCoroutine before CleanUp. CleanUp
                // therefore does not stop the coroutine that is running now, and this enumerator
                // goes on into the idle loop.
                idleCoroutine = coroutine;
                coroutine = null;
                CleanUp();
                yield return SampleIdleState();
            }
            else
            {
                CleanUp();
            }
        }

        IEnumerable SampleIdleState()
        {
            idleState.enabled = true;
            idleState.normalizedTime = 0;
            animationComponent.Sample();

            // This loop ends only when SampleCurrentState or CleanUp stops the coroutine that runs
            // it.
            while (true)
            {
                yield return null;
                idleState.time += Time.deltaTime;
                animationComponent.Sample();
            }
        }

        void CleanUp()
        {
            if (currentState != null)
            {
                currentState.enabled = false;
                currentState = null;
            }

            if (coroutine != null)
            {
                coroutine.Stop();
                coroutine = null;
            }

            UnregisterAnimation();
        }

        /// <summary>
        /// Shows the finished pose without animating: the last frame of the show clip, or else the
        /// first frame of the hide clip. It then restarts the idle loop if it is not already
        /// running.
        /// </summary>
        public override void Reset()
        {
            CleanUp();

            if (becomingVisibleState != null)
            {
                becomingVisibleState.normalizedTime = 1;
                becomingVisibleState.enabled = true;
                animationComponent.Sample();
                becomingVisibleState.enabled = false;
            }
            else if (becomingInvisibleState != null)
            {
                becomingInvisibleState.normalizedTime = 0;
                becomingInvisibleState.enabled = true;
                animationComponent.Sample();
                becomingInvisibleState.enabled = false;
            }

            if (idleState != null && idleCoroutine.IsFinished())
            {
                idleCoroutine = StartCoroutine(SampleIdleState());
            }

            base.Reset();
        }
    }
}
