/*
 * Holds a recorded replay as a list of per-object tracks plus recording options, and derives from
 * the tracks whether any keyframes exist and when the latest one falls.
 */
using TordeRel.Replay.TordeRelReplay.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public class TordeRelReplay : IReplay
    {
        public List<GameObjectTrack> gameObjectTracks = new List<GameObjectTrack>();
        public GameObjectTrackPlayer.RecordingOptions recordingOptions;


        public bool hasKeyframes
        {
            get
            { 
                // An empty track list, or one in which no track has keyframes, gives false.
                return gameObjectTracks.Count > 0 && gameObjectTracks.Any(t => t.hasKeyframes);
            }
        }


        public float lastKey
        {
            get
            {
                // Negative infinity marks "nothing found": tracks without keyframes are skipped,
                // and if none remain the getter throws IndexOutOfRangeException, so callers should
                // check hasKeyframes first.
                float lastKeyframeTime = float.NegativeInfinity;

                foreach (GameObjectTrack track in gameObjectTracks)
                {
                    if (track.hasKeyframes)
                    {
                        float trackLastKey = track.lastKey;
                        
                        // Keeps the maximum over tracks, e.g. tracks ending at 4.2 and 7.5 give
                        // 7.5.
                        if (trackLastKey > lastKeyframeTime)
                        {
                            lastKeyframeTime = trackLastKey;
                        }
                    }
                }

                if (float.IsNegativeInfinity(lastKeyframeTime))
                {
                    throw new System.IndexOutOfRangeException();
                }

                return lastKeyframeTime;
            }
        }
    }
}
