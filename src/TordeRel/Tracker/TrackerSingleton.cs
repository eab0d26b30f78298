/*
 * Unity singleton component that builds the shared Tracker. In Awake it collects the
 * ITrackerImplementation components found from its own GameObject. It keeps only the enabled ones
 * and calls Initialize on each of them. Only then does it wrap them in a Tracker. Every public
 * method simply forwards to that Tracker, so calls made before Awake find tracker still null. In
 * that case they throw a NullReferenceException.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel.Tracker
{
    public class TrackerSingleton : SingletonMonoBehaviour<TrackerSingleton>
    {
        Tracker tracker;

        /// <summary>
        /// base.Awake runs first, before the implementations are gathered.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Each found implementation is cast to MonoBehaviour to read enabled. An
            // implementation that is not a MonoBehaviour would make the cast throw.
            var trackerImplementations = GameObjectHelper.FindComponentsRecursive<ITrackerImplementation>(gameObject, false)
                .Where(t => ((MonoBehaviour)t).enabled)
                .ToArray();
            // first initialize all...
            foreach (var t in trackerImplementations)
            {
                t.Initialize(null);
            }
            // don't start any implementation while the others are still uninitialized ... 
            tracker = new Tracker(trackerImplementations);
        }

        public void TrackLogon(string userId)
        {
            tracker.TrackLogon(userId);
        }
        public void TrackError(string errorId, string message)
        {
            tracker.TrackError(errorId, message);
        }

        public void TrackEvent(string eventName)
        {
            tracker.TrackEvent(eventName);
        }


        public void TrackEvent(string eventName, Dictionary<string, string> parameters)
        {
            tracker.TrackEvent(eventName, parameters);
        }

        /// <summary>
        /// Here paymentType has no default, unlike the matching Tracker method, so callers must
        /// pass it.
        /// </summary>
        public void TrackPurchaseVirtualCurrencyForRealMoney(int virtualAmount, string virtualCurrencyName, float purchaseCosts, string purchaseCurrencyCode, string paymentType)
        {
            tracker.TrackPurchaseVirtualCurrencyForRealMoney(virtualAmount, virtualCurrencyName, purchaseCosts, purchaseCurrencyCode, paymentType);
        }
        public void TrackPurchaseVirtualGoodForRealMoney(string virtualGoodName, float purchaseCosts, string purchaseCurrencyCode, string paymentType)
        {
            tracker.TrackPurchaseVirtualGoodForRealMoney(virtualGoodName, purchaseCosts, purchaseCurrencyCode, paymentType);
        }
        public void TrackPurchaseVirtualGoodForVirtualCurrency(string virtualGoodName, int virtualCurrencyAmount, string virtualCurrencyName, bool consumable, int quantity)
        {
            tracker.TrackPurchaseVirtualGoodForVirtualCurrency(virtualGoodName, virtualCurrencyAmount, virtualCurrencyName, consumable, quantity);
        }

        public void TrackPlayerProgress(int level)
        {
            tracker.TrackPlayerProgress(level);
        }
    }
}
