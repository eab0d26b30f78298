/*
 * Adapts a generic tracker interface to the GA analytics API, turning design, business and error
 * calls into GA events and optionally forwarding Unity log output as error events. Initialize must
 * run with a non-empty game key and secret key before anything is sent. It sets the keys and
 * build, starts the API and sets isInitialized, which every tracking method and the log handler
 * check first, so calls made earlier or without keys are silently dropped. OnEnable pushes the
 * debug and submit-interval settings and subscribes the log handler, and OnDisable removes it.
 * logLevel decides which Unity log types reach GA and at what severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.Tracker
{
    public class GameAnalyticsTrackerImplementation : MonoBehaviour, ITrackerImplementation
    {
        /// <summary>
        /// The numeric order matters: the log handler compares with &gt;=, so each level also
        /// includes every level below it.
        /// </summary>
        public enum LogLevel
        {
            None = 0,
            Errors = 1,
            Warnings = 2,
            DebugInfos = 3
        }

        [SerializeField] public string gameKey;

        [SerializeField] public string secretKey;

        /// <summary>
        /// Only copied into GA settings in OnEnable, so a change takes effect on the next enable.
        /// </summary>
        [SerializeField] private float SubmitInterval = 30f;

        [SerializeField] public bool debugMode;

        [SerializeField] public LogLevel logLevel = LogLevel.Errors;

        [SerializeField] public bool logInternalGameAnalyticsErrors;

        [SerializeField] public bool addDeviceInfosToErrorLog;

        private bool isInitialized;

        /// <summary>
        /// Records whether OnEnable subscribed, so OnDisable unsubscribes only what was added, even
        /// if logLevel changed in between.
        /// </summary>
        private bool logHookActive = false;

        void ITrackerImplementation.Initialize(string appVersionString)
        {
            // Returning here leaves isInitialized false, which turns every later tracking call
            // into a no-op.
            if (string.IsNullOrEmpty(gameKey) || string.IsNullOrEmpty(secretKey))
            {
                Debug.Log("No valid GA keys specified, tracking disabled.");
                return;
            }

            GA.SettingsGA.GameKey = gameKey;
            GA.SettingsGA.SecretKey = secretKey;
            // A null or empty version string is reported as build "0.0".
            if (!string.IsNullOrEmpty(appVersionString))
            {
                GA.SettingsGA.Build = appVersionString;
            }
            else
            {
                GA.SettingsGA.Build = "0.0";
            }
            GA.InitAPI();
            isInitialized = true;
        }

        /// <summary>
        /// Sends nothing; the user id is not passed to GA.
        /// </summary>
        void ITrackerImplementation.TrackLogon(string userId)
        {
        }

        void ITrackerImplementation.TrackError(string errorId, string message)
        {
            if (!isInitialized)
            {
                return;
            }
            GA.API.Error.NewEvent(GA_Error.SeverityType.error, message);
        }

        void ITrackerImplementation.TrackEvent(string eventName)
        {
            if (!isInitialized)
            {
                return;
            }
            GA.API.Design.NewEvent(eventName);
        }

        /// <summary>
        /// Sends one design event per dictionary entry, joined with colons: eventName "Level" with
        /// {"mode": "hard"} becomes "Level:mode:hard". An empty dictionary sends nothing.
        /// </summary>
        void ITrackerImplementation.TrackEvent(string eventName, Dictionary<string, string> parameters)
        {
            if (!isInitialized)
            {
                return;
            }
            var count = parameters.Count;
            for (var i = 0; i < count; i++)
            {
                var keyAndValue = parameters.ElementAt(i);
                GA.API.Design.NewEvent(eventName + ":" + keyAndValue.Key + ":" + keyAndValue.Value);
            }
        }

        void ITrackerImplementation.TrackPurchaseVirtualCurrencyForRealMoney(int virtualAmount, string virtualCurrencyName, float purchaseCosts, string purchaseCurrencyCode, string paymentType)
        {
            if (!isInitialized)
            {
                return;
            }

            // The item id carries the amount, so 500 coins gives "Purchase_VirtualCurrency:500".
            // The currency code is upper-cased, so it must not be null.
            GA.API.Business.NewEvent("Purchase_VirtualCurrency:" + virtualAmount, purchaseCurrencyCode.ToUpperInvariant(), GetAmountInCent(purchaseCosts));
        }

        void ITrackerImplementation.TrackPurchaseVirtualGoodForRealMoney(string virtualGoodName, float purchaseCosts, string purchaseCurrencyCode, string paymentType)
        {
            if (!isInitialized)
            {
                return;
            }

            GA.API.Business.NewEvent("Purchase_VirtualGood:" + virtualGoodName, purchaseCurrencyCode.ToUpperInvariant(), GetAmountInCent(purchaseCosts));
        }

        void ITrackerImplementation.TrackPurchaseVirtualGoodForVirtualCurrency(string virtualGoodName, int virtualCurrencyAmount, string virtualCurrencyName, bool consumable, int quantity)
        {
            if (!isInitialized)
            {
                return;
            }

            // A quantity above 1 is appended, so 3 of "Sword" bought with "Gold" is item
            // "Purchase_VirtualGood:Sword (3)" in currency "Virtual:Gold"; quantities of 1 or less
            // add nothing.
            var itemId = "Purchase_VirtualGood:" + virtualGoodName;
            if (quantity > 1)
            {
                itemId += " (" + quantity + ")";
            }

            GA.API.Business.NewEvent(itemId, "Virtual:" + virtualCurrencyName, virtualCurrencyAmount);
        }

        void ITrackerImplementation.TrackPlayerProgress(int level)
        {
            if (!isInitialized)
            {
                return;
            }
            GA.API.Design.NewEvent("PlayerProgress", level);
        }

        private void OnEnable()
        {
            // Applied on every enable, independently of Initialize.
            GA.SettingsGA.DebugMode = this.debugMode;
            GA.SettingsGA.SubmitInterval = this.SubmitInterval;

            if (logLevel != LogLevel.None)
            {
                LogHook.OnUnityLog += _LogHandler;
                logHookActive = true;
            }
        }

        private void OnDisable()
        {
            if (logHookActive)
            {
                logHookActive = false;
                LogHook.OnUnityLog -= _LogHandler;
            }
        }

        /// <summary>
        /// Reports no campaign-info support, matching RegisterCampaignInfoCallback, which ignores
        /// its callback.
        /// </summary>
        public TrackerImplementationFeatures GetImplementationFeatures()
        {
            TrackerImplementationFeatures features = new TrackerImplementationFeatures();
            features.supportsCampaignInfoCallback = false;
            return features;
        }

        public void RegisterCampaignInfoCallback(Action<CampaignInfo> campaignInfoCallback)
        {
        }

        /// <summary>
        /// Converts to whole cents by flooring, so fractions of a cent are dropped: 1.234 gives
        /// 123, 2.5 gives 250.
        /// </summary>
        private static int GetAmountInCent(float purchaseCosts)
        {
            return Mathf.FloorToInt(purchaseCosts * 100f);
        }

        /// <summary>
        /// Receives every Unity log while subscribed. Nothing is forwarded before Initialize
        /// succeeds, and messages starting with "GA Error" are dropped unless
        /// logInternalGameAnalyticsErrors is set.
        /// </summary>
        private void _LogHandler(string logString, string stackTrace, LogType type)
        {
            if (!isInitialized)
            {
                return;
            }

            if (!logInternalGameAnalyticsErrors && logString.StartsWith("GA Error"))
            {
                return;
            }

            var log = logString;
            if (!string.IsNullOrEmpty(stackTrace))
            {
                log += "\n--- Stack ---\n" + stackTrace;
            }

            // The event text is built in this order: the message, then the stack trace under a
            // separator line, then device model, OS and system language.
            if (addDeviceInfosToErrorLog)
            {
                log += "\nDevice: " + SystemInfo.deviceModel + " OS: " + SystemInfo.operatingSystem + " " + Application.systemLanguage;
            }

            switch (type)
            {
                case LogType.Log:
                    {
                        if (logLevel >= LogLevel.DebugInfos)
                        {
                            // With GA debug mode on, Log-type messages starting with "GA " are not
                            // forwarded, even at DebugInfos.
                            if (GA.SettingsGA.DebugMode && logString.StartsWith("GA "))
                            {
                                break;
                            }
                            GA.API.Error.NewEvent(GA_Error.SeverityType.debug, log);
                        }
                        break;
                    }
                case LogType.Warning:
                    {
                        if (logLevel >= LogLevel.Warnings)
                        {
                            GA.API.Error.NewEvent(GA_Error.SeverityType.warning, log);
                        }
                        break;
                    }
                case LogType.Error:
                    {
                        if (logLevel >= LogLevel.Errors)
                        {
                            GA.API.Error.NewEvent(GA_Error.SeverityType.error, log);
                        }
                        break;
                    }
                // Exceptions are sent as critical at the same Errors threshold as errors. Log
                // types not listed here, such as Assert, are never forwarded.
                case LogType.Exception:
                    {
                        if (logLevel >= LogLevel.Errors)
                        {
                            GA.API.Error.NewEvent(GA_Error.SeverityType.critical, log);
                        }
                        break;
                    }
            }
        }
    }
}
