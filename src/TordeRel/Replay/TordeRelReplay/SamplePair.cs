/*
 * Immutable pair of value-type items, produced by KeyframeSampler as the keyframes around a
 * sampled time.
 */
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public struct SamplePair<T> where T: struct
    {
        public readonly T left;
        public readonly T right;


        public SamplePair(T left, T right)
        {
            this.left = left;
            this.right = right;
        }
    }
}
