/*
 * Connects Unity to an Android payment plug-in, reached through the current UnityPlayer activity.
 * Initialize must be called first: it fetches that activity and sends the plug-in the app name,
 * the notification URL and this object's scene path. Purchase records a Pay360Purchase under a
 * tick-based token before asking the plug-in to pay. OnPayCallBack later looks that purchase up by
 * the token in the reply and raises OnPurchaseSucceeded or OnPurchaseFailed. All log output goes
 * both to the Unity console and to the matching OnLog events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Syvovio.Pay360.Standalone
{
    public class Pay360Controller : MonoBehaviour
    {

        /// <summary>
        /// InitializePlugin logs a warning when serverNotificationUrl equals this value.
        /// </summary>
        public const string serverNotificationDemoUrl = "http://sdbxapp.msdk.mobilem.360.cn";

        #region Public Variables

        public string appName = string.Empty;
        public string serverNotificationUrl = string.Empty;
        public string appUserName = string.Empty;
        public string appUserId = string.Empty;

        /// <summary>
        /// Passed unchanged to the plug-in as the last argument of each payment request.
        /// </summary>
        public bool simulateCallbackErrors = false;

        #endregion

        #region Pay360 Products

        /// <summary>
        /// Filled in the Inspector. GetPay360Product searches it by productId and returns the first
        /// match.
        /// </summary>
        public List<Pay360Product> pay360ProductInfos;

        #endregion


        #region Piping Events
        public event Action<string> OnLog;
        public event Action<string> OnLogWarning;
        public event Action<string> OnLogError;
        public event Action<Pay360Purchase> OnPurchaseSucceeded;
        public event Action<Pay360Purchase> OnPurchaseFailed;

        #endregion

        #region Android Variables

        private AndroidJavaClass currentActivityClass;
        private AndroidJavaObject currentActivityObject;

        #endregion

        #region Variables

        /// <summary>
        /// Pending purchases keyed by the token sent to the plug-in, so a callback can be matched
        /// back to its product. Purchase adds entries and OnPayCallBack reads them.
        /// </summary>
        private Dictionary<string /* transaction ID*/, Pay360Purchase> purchases = new Dictionary<string, Pay360Purchase>();

        #endregion

        #region Properties

        /// <summary>
        /// Sent with login and payment calls; a square screen counts as portrait.
        /// </summary>
        private static bool IsLandscape
        {
            get
            {
                return Screen.width > Screen.height;
            }
        }

        #endregion

        /// <summary>
        /// Any JNI failure is logged and then rethrown, so a caller's own Initialize also stops at
        /// this call.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.currentActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                this.currentActivityObject = currentActivityClass.GetStatic<AndroidJavaObject>("currentActivity");

                InitializePlugin();
            }
            catch (Exception exc)
            {
                LogError("Failed to initialize JNI classes. Exception: " + exc.ToString());
                throw;
            }
        }

        /// <summary>
        /// Logs an error and returns null when no entry has that productId.
        /// </summary>
        public Pay360Product GetPay360Product(string productId)
        {
            Pay360Product foundPlatformProductInfo = this.pay360ProductInfos.Find(item => item.productId == productId);
            if (foundPlatformProductInfo == null)
            {
                LogError("Failed to find 360 Product definition for productId \'" + productId + "\'");

            }
            return foundPlatformProductInfo;
        }

        private void InitializePlugin()
        {
            if (this.serverNotificationUrl == serverNotificationDemoUrl)
            {
                LogWarning("Using 360 demo url for server notification. Make sure this is not the case in a release build.");
            }

            // send app info to the plugin
            CallOnPlugin("DoInitialize", appName, serverNotificationUrl, GetTransformPath(transform));
        }

        public void LoginPay360User()
        {
            // show login window of the plugin
            CallOnPlugin("DoSdkLogin", IsLandscape);
        }

        /// <summary>
        /// Builds the absolute hierarchy path by prepending parent names up to the root; for
        /// example, object Store under Canvas gives "/Canvas/Store".
        /// </summary>
        private string GetTransformPath(Transform current)
        {
            string path = "/" + current.name;
            while (current.parent != null)
            {
                current = current.parent;
                path = "/" + current.name + path;
            }
            return path;
        }

        public void Purchase(string productId, double moneyAmount, int exchangeRate, string productName, string appExtensionInformation1, string appExtensionInformation2, string unicomProductId)
        {
            // The current UTC tick count serves as the purchase token. A token already in
            // purchases makes Dictionary.Add throw before the plug-in is called.
            string timeBasedGuid = DateTime.UtcNow.Ticks.ToString();
            Pay360Purchase purchase = new Pay360Purchase
            {
                productId = productId,
                purchaseToken = timeBasedGuid,
            };
            purchases.Add(timeBasedGuid, purchase);

            // invoke on plugin
            CallOnPlugin("DoSdkPay", IsLandscape, moneyAmount, exchangeRate, productName, productId, appUserName, appUserId, appExtensionInformation1, appExtensionInformation2, unicomProductId, timeBasedGuid, simulateCallbackErrors);
        }

        /// <summary>
        /// Calls the Java method of that name on the activity with the given arguments. Without an
        /// activity, as in the editor, it only logs an error.
        /// </summary>
        private void CallOnPlugin(string methodName, params object[] arg)
        {
            if (currentActivityObject != null)
            {
                currentActivityObject.Call(methodName, arg);
            }
            else
            {
                LogError("currentActivityObject == null. Make sure the activity is properly retrieved. This error may always occur when running in the unity editor.");
            }
        }


        #region Callback from Android Plugin

        /// <summary>
        /// Receives the plug-in's JSON reply. error_code is parsed as an integer, and
        /// purchase_token must match a token stored by Purchase, otherwise the dictionary lookup
        /// throws.
        /// </summary>
        public void OnPayCallBack(string message)
        {
            Log("OnPayCallBack(message: " + message + ")");

            var data = Json.Deserialize(message) as Dictionary<string, object>;
            int errorCode = int.Parse(data["error_code"].ToString());
            string errorMessage = data["error_msg"] as string;
            string purchaseToken = data["purchase_token"] as string;

            bool addToQueue = false;
            bool skipValidation = false;
            bool sendLog = true;

            Pay360Purchase purchase = purchases[purchaseToken];
            purchase.error = errorMessage;
            Log("purchase.productId: " + purchase.productId);

            // Only code 0 raises OnPurchaseSucceeded. Codes -1, -2, 1, 4010201, 4009911 and 100001
            // raise OnPurchaseFailed with error taken from error_msg. Any other code raises no
            // event.
            switch (errorCode)
            {

                case 0:
                    addToQueue = true;
                    skipValidation = true;
                    Log("Purchase Successful!");
                    if (this.OnPurchaseSucceeded != null)
                    {
                        this.OnPurchaseSucceeded(purchase);
                    }
                    break;

                case -1:
                case -2:
                case 1:
                    addToQueue = true;
                    skipValidation = true;
                    LogError("Error: errorMessage: " + errorMessage + ", errorCode: " + errorCode);
                    if (this.OnPurchaseFailed != null)
                    {
                        this.OnPurchaseFailed(purchase);
                    }
                    break;

                case 4010201:
                    addToQueue = false;
                    LogError("Error: Access Token Invalid");
                    if (this.OnPurchaseFailed != null)
                    {
                        this.OnPurchaseFailed(purchase);
                    }
                    break;

                case 4009911:
                    skipValidation = false;
                    LogError("Error: QT Expired");
                    if (this.OnPurchaseFailed != null)
                    {
                        this.OnPurchaseFailed(purchase);
                    }
                    break;

                case 100001:
                    sendLog = false;
                    LogError("Error: Failed to parse json response inside the 360 plugin.");
                    if (this.OnPurchaseFailed != null)
                    {
                        this.OnPurchaseFailed(purchase);
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Each log helper writes to the Unity console, then forwards the message to its event when
        /// that event has subscribers.
        /// </summary>
        private void Log(string message)
        {
            Debug.Log(message);
            if (this.OnLog != null)
            {
                this.OnLog(message);
            }
        }

        private void LogWarning(string message)
        {
            Debug.LogWarning(message);
            if (this.OnLogWarning != null)
            {
                this.OnLogWarning(message);
            }
        }

        private void LogError(string message)
        {
            Debug.LogError(message);
            if (this.OnLogError != null)
            {
                this.OnLogError(message);
            }
        }
    }

    [Serializable]
    public class Pay360Product
    {
        public double moneyAmount;
        public int exchangeRate;
        public string productName;
        public string productId;
        public string appExtensionInformation1;
        public string appExtensionInformation2;
        public string unicomProductId;
    }

    public class Pay360Purchase
    {
        public string productId;
        public string purchaseToken;
        public string error;
    }
}
