/*
 * Sends tracking calls to an array of ITrackerImplementation instances. Each public Track method
 * returns at once when tracking is off. Otherwise it calls the matching method on every
 * implementation, in array order. The on/off state lives in static fields, so it is shared by
 * every Tracker instance. Static helpers also sort an integer into logarithmic or linear segments
 * and format the segment as a text range.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.Tracker
{
    public class Tracker
    {
        /// <summary>
        /// ToArray copies the array, so later changes to the caller's array do not reach this
        /// tracker.
        /// </summary>
        public Tracker(ITrackerImplementation[] trackerImplementations)
        {
            // all implementations have been initialized before !
            this.trackerImplementations = trackerImplementations.ToArray();
        }

        public ITrackerImplementation[] trackerImplementations { get; private set; }

        public static bool isTracking = true;

        /// <summary>
        /// Tracking is on only while isTracking is true and DisableTracking is zero. Because
        /// DisableTracking is unsigned, "&lt;= 0" means exactly 0.
        /// </summary>
        private static bool IsTracking
        {
            get
            {
                return (DisableTracking <= 0 && isTracking);
            }
        }

        public static uint DisableTracking;

        /// <summary>
        /// Implementations run one after another. If one throws, the rest are skipped and the
        /// exception reaches the caller.
        /// </summary>
        void Execute(System.Action<ITrackerImplementation> action)
        {
            for (int i = 0; i < trackerImplementations.Length; i++)
            {
                action(trackerImplementations[i]);
            }
        }

        public void TrackLogon(string userId)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackLogon(userId);
            });
        }
        public void TrackError(string errorId, string message)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackError(errorId, message);
            });
        }

        public void TrackEvent(string eventName)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackEvent(eventName);
            });
        }

        public void TrackEvent(string eventName, Dictionary<string, string> parameters)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackEvent(eventName, parameters);
            });
        }

        public void TrackPurchaseVirtualCurrencyForRealMoney(int virtualAmount, string virtualCurrencyName, float purchaseCosts, string purchaseCurrencyCode, string paymentType = null)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackPurchaseVirtualCurrencyForRealMoney(virtualAmount, virtualCurrencyName, purchaseCosts, purchaseCurrencyCode, paymentType);
            });
        }
        public void TrackPurchaseVirtualGoodForRealMoney(string virtualGoodName, float purchaseCosts, string purchaseCurrencyCode, string paymentType = null)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackPurchaseVirtualGoodForRealMoney(virtualGoodName, purchaseCosts, purchaseCurrencyCode, paymentType);
            });
        }
        public void TrackPurchaseVirtualGoodForVirtualCurrency(string virtualGoodName, int virtualCurrencyAmount, string virtualCurrencyName, bool consumable, int quantity)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackPurchaseVirtualGoodForVirtualCurrency(virtualGoodName, virtualCurrencyAmount, virtualCurrencyName, consumable, quantity);
            });
        }

        public void TrackPlayerProgress(int level)
        {
            if (!IsTracking)
            {
                return;
            }
            Execute((t) =>
            {
                t.TrackPlayerProgress(level);
            });
        }
        
        /// <summary>
        /// Returns the lower bound of the logarithmic segment that v falls in, with v clamped to
        /// the range 0..vMax.
        /// </summary>
        public static int DiscreteLogarithmicDistribution(int v, int vMax, int nrSegments)
        {
            return _DiscreteLogarithmicDistribution(v, vMax, nrSegments, false);
        }

        /// <summary>
        /// Splits ln(v)/ln(vMax) into nrSegments equal parts and maps the chosen boundary back with
        /// exp. For v=5, vMax=100 and 4 segments: t*4 is about 1.398, so the floor is segment 1,
        /// which gives exp(0.25*ln100), about 3.16, rounded up to 4. The ceil is segment 2, which
        /// gives about 10.
        /// </summary>
        private static int _DiscreteLogarithmicDistribution(int v, int vMax, int nrSegments, bool roundUp)
        {
            if (v >= vMax)
            {
                return vMax;
            }
            if (v <= 0)
            {
                return 0;
            }

            // The 0.999999 factor keeps the value of the top segment just below vMax, so CeilToInt
            // lands on vMax and not one past it.
            float logV_Max = Mathf.Log(vMax * 0.999999f);

            float t_floating = Mathf.Log(v) / logV_Max;

            int segment;
            int round_ceil = Mathf.CeilToInt(t_floating * nrSegments);
            int round_floor = Mathf.FloorToInt(t_floating * nrSegments);
            // When v sits exactly on a boundary, ceil is bumped to the next segment, so the upper
            // bound always lies above the lower one. For v=1, t is 0, so the segments are 0 and 1.
            if (round_floor == round_ceil) round_ceil++;
            if (roundUp)
            {
                segment = round_ceil;
            }
            else
            {
                segment = round_floor;
            }

            float t = (float)segment / (float)nrSegments;

            float vStep = Mathf.Exp(t * logV_Max);

            return Mathf.CeilToInt(vStep);
        }

        /// <summary>
        /// Builds text such as "4-9" for v=5, vMax=100 and 4 segments. The upper bound is the start
        /// of the next segment minus 1. For v=0 both bounds are 0 and -1, so the result is just
        /// "0".
        /// </summary>
        public static string DiscreteLogarithmicDistributionRange(int v, int vMax, int nrSegments)
        {
            if (v >= vMax)
            {
                return ">=" + vMax;
            }
            if (v < 0)
            {
                return "<0";
            }
            int lowerBound = _DiscreteLogarithmicDistribution(v, vMax, nrSegments, false);
            int upperBound = _DiscreteLogarithmicDistribution(v, vMax, nrSegments, true) - 1;
            if (lowerBound >= upperBound)
            {
                return lowerBound.ToString();
            }
            return lowerBound.ToString() + "-" + upperBound.ToString();
        }

        public static int DiscreteLinearDistribution(int v, int vMin, int vMax, int nrSegments)
        {
            return _DiscreteLinearDistribution(v, vMin, vMax, nrSegments, false);
        }

        /// <summary>
        /// Unlike the logarithmic version, v equal to vMax is not clamped here, so it is handled by
        /// the segment maths.
        /// </summary>
        private static int _DiscreteLinearDistribution(int v, int vMin, int vMax, int nrSegments, bool roundUp)
        {
            if (v > vMax)
            {
                return vMax;
            }
            if (v < vMin)
            {
                return vMin;
            }
            int v0 = v - vMin;
            int vDif = vMax - vMin;
            float vStep = (float)vDif / (float)nrSegments;

            int segment;
            // Example: with v=37, vMin=0, vMax=100 and 10 segments, vStep is 10 and 3.7 gives
            // floor 3 and ceil 4. That yields 30 and 40, so the range text is "30-39". For v=40
            // the floor is 4 and the bumped ceil is 5, which gives "40-49".
            int round_ceil = Mathf.CeilToInt(v0 / vStep);
            int round_floor = Mathf.FloorToInt(v0 / vStep);
            if (round_floor == round_ceil) round_ceil++;
            if (roundUp)
            {
                segment = round_ceil;
            }
            else
            {
                segment = round_floor;
            }

            return vMin + Mathf.RoundToInt(segment * vStep);
        }

        public static string DiscreteLinearDistributionRange(int v, int vMin, int vMax, int nrSegments)
        {
            if (v >= vMax)
            {
                return ">=" + vMax;
            }
            if (v < vMin)
            {
                return "<" + vMin;
            }
            int lowerBound = _DiscreteLinearDistribution(v, vMin, vMax, nrSegments, false);
            int upperBound = _DiscreteLinearDistribution(v, vMin, vMax, nrSegments, true) - 1;
            if (lowerBound >= upperBound)
            {
                return lowerBound.ToString();
            }
            return lowerBound.ToString() + "-" + upperBound.ToString();
        }
    }
}
