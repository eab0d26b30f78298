/*
 * Implements the replay player interface as a thin layer over a PlayerSampler on the same
 * GameObject. State queries and the Play, Pause, Stop and SetReplay calls are forwarded to it, and
 * its Sampled and EndReached events are re-raised from this component. AwakeEx must finish before
 * any interface member is used, because it looks up the sampler, subscribes to it and reads the
 * component-type list. SetReplay passes that list on together with the prefab and audio-clip
 * references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public class TordeRelReplayPlayer : InitializationBehaviour, IReplayPlayer
    {
        public static readonly string replayInstancesParentName = GameObjectHelper.GetInstanceName("ReplayInstances");

        private List<Type> componentsToKeepOnReplayInstances;

        private PlayerSampler playerSampler;

        public ReplayPrefabs replayPrefabs;
        public ReplayAudioClips replayAudioClips;

        private TordeRelReplay replay;


        public event Action PlaybackStarted;
        public event Action Stopped;
        public event Action EndReached;
        public event Action Sampled;


        bool IReplayPlayer.hasReplay
        {
            get
            {
                return playerSampler.hasReplay;
            }
        }


        float IReplayPlayer.time
        {
            get
            {
                return playerSampler.time;
            }

            set
            {
                // Seeking is clamped to [0, duration]; with a duration of 12, a value of 15
                // becomes 12 and -1 becomes 0.
                playerSampler.time = Mathf.Clamp(value, 0f, playerSampler.duration);
            }
        }


        float IReplayPlayer.duration
        {
            get
            {
                return playerSampler.duration;
            }
        }


        bool IReplayPlayer.isPlaying
        {
            get
            {
                return playerSampler.isPlaying;
            }
        }


        bool IReplayPlayer.isPaused
        {
            get
            {
                return playerSampler.isPaused;
            }
        }


        bool IReplayPlayer.isStopped
        {
            get
            {
                return playerSampler.isStopped;
            }
        }


        void IReplayPlayer.Play()
        {
            playerSampler.Play();

            if (PlaybackStarted != null)
            {
                PlaybackStarted();
            }
        }


        void IReplayPlayer.Pause()
        {
            // Pausing from the stopped state goes through Play first, so PlaybackStarted fires
            // before the sampler is paused.
            if (playerSampler.isStopped)
            {
                ((IReplayPlayer) this).Play();
            }

            playerSampler.Pause();
        }


        void IReplayPlayer.Stop()
        {
            // The sampler is only told to stop when it is playing or paused, but Stopped is raised
            // on every call, including when playback was already stopped.
            if (playerSampler.isPlaying || playerSampler.isPaused)
            {
                playerSampler.Stop();
            }

            if (Stopped != null)
            {
                Stopped();
            }
        }


        void IReplayPlayer.SetReplay(IReplay replay)
        {
            this.replay = replay as TordeRelReplay;

            // A replay of another type leaves the field null, so GetReplay returns null, while the
            // sampler keeps whatever replay it had before.
            if (this.replay == null)
            {
                Debug.LogError("Could not load replay, it is not a TordeRelReplay!");
                return;
            }

            playerSampler.SetReplay(replayPrefabs, componentsToKeepOnReplayInstances, this.replay, replayAudioClips);
        }


        IReplay IReplayPlayer.GetReplay()
        {
            return replay;
        }


        protected override IEnumerable AwakeEx()
        {
            // Base initialization is awaited first. The sampler and the component-type list are
            // then taken from this GameObject, which must carry both components.
            yield return base.AwakeEx();

            playerSampler = GetComponent<PlayerSampler>();
            playerSampler.Sampled += OnSampled;
            playerSampler.EndReached += OnEndReached;

            componentsToKeepOnReplayInstances = GetComponent<ComponentsToKeepOnReplayInstances>().GetComponentsToKeepOnReplayInstances();
        }


        private void OnSampled()
        {
            // Marks this component changed on every sample, before re-raising Sampled.
            SetChanged();

            if (Sampled != null)
            {
                Sampled();
            }
        }


        private void OnEndReached()
        {
            if (EndReached != null)
            {
                EndReached();
            }
        }
    }
}
