/*
 * Finds, for a given time, the pair of keyframes around it in a keyframe list, with one overload
 * per keyframe type. Each public extension rejects an empty list, then calls the private overload
 * for the same type. That overload clamps times outside the list to the first or last keyframe and
 * otherwise binary-searches for two neighbouring indices. The search relies on keyframes being
 * sorted by ascending time. The resulting indices become a SamplePair holding copies of both
 * keyframes, since the keyframe types are structs.
 */
using System;
using System.Collections.Generic;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public static class KeyframeSampler
    {
        /// <summary>
        /// Throws IndexOutOfRangeException on an empty list, because the private search reads
        /// keyframes[0] without a check. Otherwise left and right are the same keyframe when time
        /// lies at or beyond either end, and adjacent keyframes with left.time &lt;= time &lt;
        /// right.time inside the range. A null list throws NullReferenceException when Count is
        /// read.
        /// </summary>
        public static SamplePair<BooleanKeyframe> Sample(this List<BooleanKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<BooleanKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Float overload of the same lookup: an empty list throws, otherwise it returns the
        /// bracketing pair found by the private search.
        /// </summary>
        public static SamplePair<FloatKeyframe> Sample(this List<FloatKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<FloatKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Color keyframes, looked up exactly like the Boolean overload, including the exception on
        /// an empty list.
        /// </summary>
        public static SamplePair<ColorKeyframe> Sample(this List<ColorKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<ColorKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Particles keyframes, looked up with the same clamping and binary search.
        /// </summary>
        public static SamplePair<ParticlesKeyframe> Sample(this List<ParticlesKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<ParticlesKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Quaternion keyframes; the pair is returned as stored, and nothing here interpolates
        /// between the two rotations.
        /// </summary>
        public static SamplePair<QuaternionKeyframe> Sample(this List<QuaternionKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<QuaternionKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// String keyframes, looked up by time exactly like the other overloads.
        /// </summary>
        public static SamplePair<StringKeyframe> Sample(this List<StringKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<StringKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Vector3 keyframes, with the same empty-list exception and clamping at both ends.
        /// </summary>
        public static SamplePair<Vector3Keyframe> Sample(this List<Vector3Keyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<Vector3Keyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Position keyframes, looked up by their time field like every other overload in this
        /// class.
        /// </summary>
        public static SamplePair<StuntsPositionKeyframe> Sample(this List<StuntsPositionKeyframe> keyframes, float time)
        {
            if (keyframes.Count == 0)
            {
                throw new IndexOutOfRangeException();
            }

            int leftIndex;
            int rightIndex;
            Sample(keyframes, keyframes.Count, time, out leftIndex, out rightIndex);
            return new SamplePair<StuntsPositionKeyframe>(keyframes[leftIndex], keyframes[rightIndex]);
        }


        /// <summary>
        /// Writes the indices of the keyframes that bracket time. The count argument must equal the
        /// list's Count and be at least 1; the public wrappers guarantee both.
        /// </summary>
        private static void Sample(List<BooleanKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            // At or before the first keyframe both indices point at it, so a one-keyframe list
            // always yields (0, 0) through this branch or the next.
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            // At or after the last keyframe both indices point at it. Reaching the search
            // therefore needs at least two keyframes and first.time < time < last.time.
            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            // A NaN time fails both clamp tests and every comparison in the loop, so with two or
            // more keyframes it ends on the last two.
            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            // Invariant: keyframes[left].time <= time < keyframes[right].time. Each pass moves one
            // end to the midpoint, and the loop stops when the two are adjacent. Example with
            // times 0, 1, 2, 3 and time 1.5: median 1 (1 <= 1.5) sets left=1, then median 2 (2 >
            // 1.5) sets right=2, giving (1, 2). An exact hit at time 1 also ends at (1, 2), so a
            // matching keyframe is reported as left.
            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                // The strict > sends equal times to the left side, so with duplicate times left
                // ends on the last of them, e.g. times 0, 1, 1, 3 at time 1 give (2, 3).
                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// Color version of the Boolean search above; the same clamping, invariant, duplicate
        /// handling and sorted-order requirement apply.
        /// </summary>
        private static void Sample(List<ColorKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// Float version of the same search; times before the first or after the last keyframe
        /// collapse to a single index.
        /// </summary>
        private static void Sample(List<FloatKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// Particles version of the same binary search, ending on adjacent indices with left.time
        /// &lt;= time.
        /// </summary>
        private static void Sample(List<ParticlesKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// Quaternion version of the same search; only keyframe times are compared, never rotation
        /// values.
        /// </summary>
        private static void Sample(List<QuaternionKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// String version of the same search, with identical clamping at both ends.
        /// </summary>
        private static void Sample(List<StringKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// Vector3 version of the same search, needing keyframes sorted by ascending time.
        /// </summary>
        private static void Sample(List<Vector3Keyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }


        /// <summary>
        /// Position version of the same search; its count argument is the list's Count, passed by
        /// the public wrapper.
        /// </summary>
        private static void Sample(List<StuntsPositionKeyframe> keyframes, int count, float time, out int leftIndex, out int rightIndex)
        {
            if (time <= keyframes[0].time)
            {
                leftIndex = 0;
                rightIndex = 0;
                return;
            }

            if (time >= keyframes[count - 1].time)
            {
                leftIndex = count - 1;
                rightIndex = count - 1;
                return;
            }

            leftIndex = 0;
            rightIndex = count - 1;
            
            int medianIndex = 0;

            while (rightIndex - 1 > leftIndex)
            {
                medianIndex = (rightIndex + leftIndex) / 2;

                if (keyframes[medianIndex].time > time)
                {
                    rightIndex = medianIndex;
                }
                else
                {
                    leftIndex = medianIndex;
                }
            }
        }
    }
}
