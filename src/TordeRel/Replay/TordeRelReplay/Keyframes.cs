/*
 * Checks a keyframe list's last entry against a candidate time and value, with one EndsWith
 * overload per keyframe type. Each returns true when that last keyframe's time approximately
 * equals the given time or when its value matches the given value. Booleans and strings compare
 * exactly, colors go through ColorHelper.Approximates, and the float, quaternion, vector and
 * position overloads use a caller-supplied tolerance. An empty list always gives false.
 */
using System.Collections.Generic;
using TordeRel.Math;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public static class Keyframes
    {
        /// <summary>
        /// Either condition suffices on its own: a last keyframe at the same time returns true
        /// whatever its value, and a matching value returns true whatever its time.
        /// </summary>
        public static bool EndsWith(this List<BooleanKeyframe> keyframes, float time, bool value)
        {
            int count = keyframes.Count;
            
            if (count == 0)
            {
                return false;
            }

            BooleanKeyframe keyframe = keyframes[count - 1];
            return Mathf.Approximately(keyframe.time, time) || keyframe.value == value;
        }


        public static bool EndsWith(this List<ColorKeyframe> keyframes, float time, SerializedColor value)
        {
            int count = keyframes.Count;
            
            if (count == 0)
            {
                return false;
            }

            ColorKeyframe keyframe = keyframes[count - 1];
            return Mathf.Approximately(keyframe.time, time) || ColorHelper.Approximates(keyframe.value, value);
        }


        public static bool EndsWith(this List<FloatKeyframe> keyframes, float time, float value, float tolerance)
        {
            int count = keyframes.Count;

            if (count == 0)
            {
                return false;
            }

            FloatKeyframe keyframe = keyframes[count - 1];

            // A tolerance approximately equal to zero falls back to Mathf.Approximately on the
            // values. Otherwise the difference must be strictly below tolerance, e.g. 1.0 against
            // 1.1 with tolerance 0.05 does not match.
            if (!Mathf.Approximately(tolerance, 0f))
            {
                return Mathf.Approximately(keyframe.time, time) || Mathf.Abs(keyframe.value - value) < tolerance;
            }

            return Mathf.Approximately(keyframe.time, time) || Mathf.Approximately(keyframe.value, value);
        }


        public static bool EndsWith(this List<QuaternionKeyframe> keyframes, float time, SerializedQuaternion value, float tolerance)
        {
            int count = keyframes.Count;
            
            if (count == 0)
            {
                return false;
            }

            QuaternionKeyframe keyframe = keyframes[count - 1];
            
            Quaternion unityValue = keyframe.value;
            // The difference is the sum of absolute component differences, not an angle. With a
            // tolerance of 0 or less the value test never passes, and only the time test can.
            float difference = Mathf.Abs(unityValue.x - value.x) +
                                   Mathf.Abs(unityValue.y - value.y) +
                                   Mathf.Abs(unityValue.z - value.z) +
                                   Mathf.Abs(unityValue.w - value.w);

            return Mathf.Approximately(keyframe.time, time) || difference < tolerance;
        }


        public static bool EndsWith(this List<StringKeyframe> keyframes, float time, string value)
        {
            int count = keyframes.Count;
            
            if (count == 0)
            {
                return false;
            }

            StringKeyframe keyframe = keyframes[count - 1];
            return Mathf.Approximately(keyframe.time, time) || keyframe.value == value;
        }


        public static bool EndsWith(this List<Vector3Keyframe> keyframes, float time, SerializedVector3 value, float tolerance)
        {
            int count = keyframes.Count;
            
            if (count == 0)
            {
                return false;
            }

            Vector3Keyframe keyframe = keyframes[count - 1];
            
            Vector3 unityValue = keyframe.value;
            // Same summed absolute difference over x, y and z. A last value of (1, 2, 3) against
            // (1.5, 2, 2.5) gives 1.0, which matches only when tolerance exceeds 1.
            float difference = Mathf.Abs(unityValue.x - value.x) +
                                   Mathf.Abs(unityValue.y - value.y) +
                                   Mathf.Abs(unityValue.z - value.z);

            return Mathf.Approximately(keyframe.time, time) || difference < tolerance;
        }


        public static bool EndsWith(this List<StuntsPositionKeyframe> keyframes, float time, Vector3 value, float tolerance)
        {
            int count = keyframes.Count;
            
            if (count == 0)
            {
                return false;
            }

            StuntsPositionKeyframe keyframe = keyframes[count - 1];

            // Reads x, y and z directly from the keyframe and compares them with a Unity Vector3
            // by the same summed difference.
            float difference = Mathf.Abs(keyframe.x - value.x) +
                                   Mathf.Abs(keyframe.y - value.y) +
                                   Mathf.Abs(keyframe.z - value.z);
            return Mathf.Approximately(keyframe.time, time) || difference < tolerance;
        }
    }
}
