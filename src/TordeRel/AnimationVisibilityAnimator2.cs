/*
 * Plays show and hide transitions of a legacy Animation component by hand. The clips are chosen by
 * direction names that a VisibilityScreenAnimatorDirectionManager service supplies. Awake waits
 * for that service, strips the component's clips, and turns the autoplay clip into an idle loop on
 * layer 0. Before every StartAnimation, the list of direction and clip pairs is matched again
 * against the manager's current in and out directions, which rebuilds the layer-1 states. From
 * there, sampling, the hand-over to the idle loop, CleanUp and Reset follow one shared set of
 * fields, as in the single-clip animator.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using TordeRel.Coroutines.CustomCoroutines;

namespace TordeRel
{
    /// <summary>
    /// special animation to use direction dependent animations
    /// use this script for animation and connect VisibilityScreenAnimatorDirectionManager on another gameObject
    /// </summary>
    [RequireComponent(typeof(Animation))]
    public class AnimationVisibilityAnimator2 : VisibilityAnimator
    {
        const int autoplayAnimationLayer = 0;
        const int visibilityAnimationLayer = 1;
        VisibilityScreenAnimatorDirectionManager directionManager;

        public VisibilityAnimation[] vAnis; 
        
        Animation animationComponent;
        CoroutineEx coroutine;
        CoroutineEx idleCoroutine;

        AnimationState becomingVisibleState;
        AnimationState idleState;
        AnimationState becomingInvisibleState;

        AnimationState currentState;

        protected override IEnumerable AwakeEx()
        {
            // This method is an iterator, so nothing below runs until the base initialization and
            // the direction manager lookup have both finished; UpdateAnimationStates needs the
            // manager.
            yield return WaitAll(base.AwakeEx(), GetService(out directionManager));
            
            animationComponent = GetComponent<Animation>();

            animationComponent.Stop();
            animationComponent.enabled = false;
            var states = animationComponent.Cast<AnimationState>().ToArray();
            for (int i = 0; i < states.Length; i++)
            {
                animationComponent.RemoveClip(states[i].clip);
            }

            if (animationComponent.playAutomatically && animationComponent.clip != null)
            {
                idleState = CreateState(animationComponent.clip, autoplayAnimationLayer, animationComponent.clip.wrapMode);

                // make sure autoplay is handled manually
                animationComponent.clip = null;
                animationComponent.playAutomatically = false;
            }

            UpdateAnimationStates();
        }

        void UpdateAnimationStates()
        {
            // For example, with in direction Left and out direction Right, the entry Left/A
            // becomes the show state and Right/B the hide state. If several entries match one
            // direction, the last one wins.
            foreach (var visibilityAnimation in vAnis)
            {
                if (visibilityAnimation.ani != null)
                {
                    // One entry may serve as both the show and the hide clip when both directions
                    // are equal; both then share its one state.
                    if (visibilityAnimation.direction == directionManager.InDirection)
                    {
                        becomingVisibleState = CreateState(visibilityAnimation.ani, visibilityAnimationLayer, WrapMode.ClampForever);
                    }
                    if (visibilityAnimation.direction == directionManager.OutDirection)
                    {
                        becomingInvisibleState = visibilityAnimation.direction == directionManager.InDirection ? becomingVisibleState : CreateState(visibilityAnimation.ani, visibilityAnimationLayer, WrapMode.ClampForever);
                    }
                }
            }
        }

        AnimationState CreateState(AnimationClip clip, int layer, WrapMode wrapMode)
        {
            var actualClipName = string.Concat(clip.name, "_Layer", layer);
            // A clip that is already present under this name is replaced rather than rejected,
            // because states are rebuilt on every StartAnimation with the same names.
            if (animationComponent.GetClip(actualClipName) != null)
                animationComponent.RemoveClip(actualClipName);
            animationComponent.AddClip(clip, actualClipName);
            var state = animationComponent[actualClipName];

            state.wrapMode = wrapMode;
            // Only the idle state on layer 0 starts enabled; a transition state stays off until
            // SampleCurrentState turns it on.
            state.enabled = layer == autoplayAnimationLayer;
            state.weight = 1;
            state.layer = layer;
            
            return state;
        }

        public override void StartAnimation(bool isVisible)
        {
            // States are rebuilt before anything else, so the manager's directions at the moment
            // of the call decide which clip plays.
            UpdateAnimationStates();
            base.StartAnimation(isVisible);

            // Any running transition is stopped and currentState cleared. If no clip exists for
            // the requested direction, currentState stays null and nothing runs.
            CleanUp();

            if (isVisible && becomingVisibleState != null)
                currentState = becomingVisibleState;
            else if (!isVisible && becomingInvisibleState != null)
                currentState = becomingInvisibleState;

            if (currentState != null)
            {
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
            // A running idle loop is stopped and its state disabled, so only the transition drives
            // the pose while it plays.
            if(!idleCoroutine.IsFinished())
                idleCoroutine.Stop();

            idleCoroutine = null;
            if (idleState != null)
                idleState.enabled = false;

            currentState.enabled = true;
            currentState.normalizedTime = 0;
            animationComponent.Sample();

            // Time is advanced by hand each frame; ClampForever keeps the last frame once time
            // reaches length.
            while (currentState.time < currentState.length)
            {
                yield return null;
                currentState.time += Time.deltaTime;
                animationComponent.Sample();
            }

            if (_visibility.AreChildrenVisible && idleState != null)
            {
                // The running coroutine becomes idleCoroutine before CleanUp, so CleanUp leaves it
                // running and it continues into the idle loop.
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

            // This loop never ends on its own; it stops only when its coroutine is stopped.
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
        /// Poses the finished visible state: the end of the show clip, or else the start of the
        /// hide clip. It then restarts the idle loop if none is running.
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
        
        /// <summary>
        /// One direction and clip pair. direction is compared by string value with the manager's
        /// InDirection and OutDirection.
        /// </summary>
        [Serializable]
        public class VisibilityAnimation
        {
            public string direction;
            public AnimationClip ani;
        }
    }
}
