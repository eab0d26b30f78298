/*
 * Connects the Google Play billing plugin (GoogleIAB calls and GoogleIABManager events) to the
 * shared InAppStore interface. Initialize subscribes eight handlers and calls GoogleIAB.init. The
 * billing-supported callback raises InAppStore.OnInitialize_Success and starts an inventory query.
 * That query fills in each product's info, including its net revenue. On the first successful
 * query only, it also restores owned non-consumables and consumes any leftover consumables. A
 * purchase is reported when it succeeds: for a non-consumable only after its payload and signature
 * checks pass, and for a consumable only after the following consume succeeds.
 * _currentlyPurchasingProduct, _currentlyConsumingProduct and _isDuringQueryInventory each track
 * one operation in flight, and _productListAlreadyReceived separates the first inventory result
 * from later updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace TordeRel.InAppStore
{
    public class GoogleInAppStoreImplementation : InAppStoreImplementationWithRememberIAPs, IInAppStoreImplementation
	{
		/// <summary>
		/// Key under which each product's implementationID holds its Google Play product ID; every
		/// lookup in this class reads that entry.
		/// </summary>
		public const string GOOGLE_IMPLEMENTATION_ID = "Google";

        /// <summary>
        /// Public key given to GoogleIAB.init and passed to the Java verifyPurchase call in each
        /// signature check.
        /// </summary>
        public string GoogleBilling_PublicKey;
        /// <summary>
        /// False until the first inventory query succeeds. It decides whether a query result
        /// restores purchases and fires the Obtain events or only fires the Update events, and
        /// UpdateProductInfos does nothing while it is false.
        /// </summary>
        protected bool _productListAlreadyReceived;

        #region IGoogleInAppStorePlugin implementation

        public string GetImplementationID (  )
        {
            return GOOGLE_IMPLEMENTATION_ID;
        }

        public void Initialize(InAppStore store)
        {
            // Set first, before any billing callback can reach the inherited remember-purchase
            // calls.
            _playerPrefPrefix = "GoogleInAppStore_";

            // Pending-operation fields are reset so a re-initialized instance starts with nothing
            // in flight.
            _store = store;
            _productListAlreadyReceived = false;
            _currentlyPurchasingProduct = null;
            _currentlyConsumingProduct = null;

            Debug.Log("Initialize InAppStoreImplementation_Google");
            // Handlers are attached before GoogleIAB.init so the supported or not-supported
            // callback is received. Calling Initialize twice without DeInitialize attaches each
            // handler twice, and each event then runs twice.
            GoogleIABManager.billingSupportedEvent += OnBillingSupported;
            GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
            GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
            GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
            GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
            GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
            GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
            GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;

            var key = GoogleBilling_PublicKey;

            GoogleIAB.init(key);
        }
		
        public void DeInitialize (  ) 
        {
			Debug.Log("DeInitialize");

            // The billing service is unbound, then the same eight handlers added in Initialize are
            // removed.
            GoogleIAB.unbindService();

            GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
            GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
            GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
            GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
            GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
            GoogleIABManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
            GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
            GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
        }

        /// <summary>
        /// The payload is built from the store's own productID, not the Google ID; for example,
        /// product "gold" gives "__payload__gold". Success callbacks rebuild it and must match it
        /// exactly.
        /// </summary>
        string _GenerateDeveloperPayload(InAppStoreProduct product)
        {
            return "__payload__" + product.productID;
        }

        /// <summary>
        /// The single product whose purchase is in flight, or null when idle. A second Purchase
        /// before the first finishes only warns and then overwrites it, so a later failure is
        /// reported against the newer product.
        /// </summary>
        protected InAppStoreProduct _currentlyPurchasingProduct;

        public void Purchase ( InAppStoreProduct product ) 
        {
            if(_currentlyPurchasingProduct != null)
            {
                Debug.LogWarning("Google InAppBilling: trying to PurchaseProduct " + product.productID + " while " + _currentlyPurchasingProduct.productID + " is still during purchase" );
            }

            _currentlyPurchasingProduct = product;

            // The plugin only knows the Google-specific ID, so that entry is sent rather than
            // productID.
            string googleProductID = product.implementationID[GOOGLE_IMPLEMENTATION_ID];

            Debug.Log("Purchase: " + googleProductID);
            GoogleIAB.purchaseProduct(googleProductID, _GenerateDeveloperPayload(product));
        }


        // Listens to the billing support being ready
        void OnBillingSupported ()
        {
            Debug.Log("OnBillingSupported ");

            // The delegate may have no subscribers, hence the null check before invoking it.
            if( InAppStore.OnInitialize_Success != null)
            {
                InAppStore.OnInitialize_Success();
            }

            // Querying right after billing is confirmed fetches prices and any purchases made in
            // earlier sessions.
            _QueryInventory();
        }
       	
        // Listens to Google Play Services being unavailable on the device or something else going wrong
        void OnBillingNotSupported ( string errorMsg ) 
        {
            Debug.Log("OnBillingNotSupported ");

            if( InAppStore.OnInitialize_Failure != null)
            {
                InAppStore.OnInitialize_Failure(errorMsg);
            }
        }

        /// <summary>
        /// Consumables are routed to a consume call and reported later by
        /// OnConsumePurchaseSucceeded. Non-consumables are reported here after the duplicate,
        /// payload and signature checks.
        /// </summary>
        void OnPurchaseSucceeded(GooglePurchase purchase)
        {
            string productID = purchase.productId;
            string developerPayload = purchase.developerPayload;

            // Cleared before any check, so every path, including the early returns, leaves no
            // purchase pending.
            _currentlyPurchasingProduct = null;

            Debug.Log("OnPurchaseSucceeded: " + productID + ", " + developerPayload);

            InAppStoreProduct product = _GetProductFromGoogleID(productID);

            if(product != null)
            {
                if(product.consumable)
                {
                    _ConsumeProduct(product, productID, purchase.purchaseToken);
                }
                else
                {
                    // A product already marked purchased returns silently, so no second success
                    // event is fired.
                    if(product.purchased)
                    {
                        return;
                    }

                    string verificationKey = _GenerateDeveloperPayload(product);
                    // On a payload mismatch the method returns with no success, failure or
                    // validation event at all.
                    if(developerPayload != verificationKey)
                    {
                        Debug.LogWarning("Google InAppBilling: developer payload invalid");
                        return;
                    }

                    // On a bad signature no success event fires. Validate rechecks the signature
                    // and so fires validation failed.
                    if(!_IsSignatureValid(purchase))
                    {
                        Debug.LogWarning("Google InAppBilling: purchase signature invalid");
                        Validate(purchase, product, purchase.purchaseToken, false);
                        return;
                    }

                    // Marked and remembered before the event fires, so listeners already see the
                    // product as owned.
                    product.purchased = true;

                    _RememberProductPurchase(product,true);

                    InAppStorePurchaseInfo info = new InAppStorePurchaseInfo();

                    info.token = purchase.purchaseToken;
                    info.orderID = purchase.orderId;
                    info.restoredPurchase = false;

                    InAppStore.FireProductPurchaseSucceeded(product,info);

                    // The signature was just verified, so Validate normally fires validation
                    // succeeded; it calls the Java check a second time to get there.
                    Validate(purchase, product, purchase.purchaseToken, false);
                }
            }
            else
            {
                Debug.LogWarning("Product with productID '" + productID + "' is null");
                return;
            }
        }

        /// <summary>
        /// The single consumable whose consume call is in flight, or null; it is overwritten the
        /// same way as the purchasing field.
        /// </summary>
        protected InAppStoreProduct _currentlyConsumingProduct;

        void _ConsumeProduct(InAppStoreProduct product, string productID, string purchaseToken)
        {
            if(_currentlyConsumingProduct != null)
            {
                Debug.LogWarning("Google InAppBilling: trying to ConsumeProduct " + product.productID + " while " + _currentlyConsumingProduct.productID + " is still during consuming" );
            }

            _currentlyConsumingProduct = product;

            Debug.Log("Consume Product: " + productID);

            // Consumption is requested by Google product ID only.
            GoogleIAB.consumeProduct(productID);
        }
       	
        /// <summary>
        /// The failure is reported against the tracked product, which is null if no purchase was
        /// recorded.
        /// </summary>
        void OnPurchaseFailed ( string error, int response )
        {
            Debug.Log("OnPurchaseFailed: Response: " + response +" - "+error);

            InAppStore.FireProductPurchaseFailed(_currentlyPurchasingProduct,error);
            _currentlyPurchasingProduct = null;
        }

        /// <summary>
        /// Consumable purchases finish here with the same payload and signature checks as
        /// non-consumables. Purchased is never set and nothing is remembered, so each successful
        /// consume fires one success event.
        /// </summary>
        void OnConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            string productID = purchase.productId;
            string developerPayload = purchase.developerPayload;

            _currentlyConsumingProduct = null;

            Debug.Log("OnConsumePurchaseSucceeded: " + productID + ", " + developerPayload);

            InAppStoreProduct product = _GetProductFromGoogleID(productID);

            if(product != null)
            {
                if(!product.consumable)
                {
                    Debug.LogWarning("consumed none-consumable product with productID '" + productID);
                    return;
                }

                string verificationKey = _GenerateDeveloperPayload(product);
                if(developerPayload != verificationKey)
                {
                    Debug.LogWarning("Google InAppBilling: developer payload invalid");
                    return;
                }

                if(!_IsSignatureValid(purchase))
                {
                    Debug.LogWarning("Google InAppBilling: purchase signature invalid");
                    Validate(purchase, product, purchase.purchaseToken, false);
                    return;
                }

                InAppStorePurchaseInfo info = new InAppStorePurchaseInfo();

                info.token = purchase.purchaseToken;
                info.orderID = purchase.orderId;
                info.restoredPurchase = false;

                InAppStore.FireProductPurchaseSucceeded(product,info);

                Validate(purchase, product, purchase.purchaseToken, false);
            }
            else
            {
                Debug.LogWarning("Product with productID '" + productID + "' is null");
                return;
            }                       
        }

        /// <summary>
        /// A failed consume is reported to listeners as a failed purchase of the consuming product.
        /// </summary>
        void OnConsumePurchaseFailed(string error)
        {
            Debug.Log("OnConsumePurchaseFailed: " + error);
            InAppStore.FireProductPurchaseFailed(_currentlyConsumingProduct, error);
            _currentlyConsumingProduct = null;
        }


        /// <summary>
        /// True from the queryInventory call until either query callback clears it; while it is
        /// true, further queries are skipped.
        /// </summary>
        protected bool _isDuringQueryInventory;
        /// <summary>
        /// Product info is refreshed on every result. Purchases are processed only while
        /// _productListAlreadyReceived is still false, meaning on the first successful result.
        /// </summary>
        void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos)
        {
            _isDuringQueryInventory = false;
            Debug.Log( "OnQueryInventorySucceeded" );

            if(skuInfos != null)
            {
                foreach( var skuInfo in skuInfos )
                {
                    Debug.Log( "Google skuInfo: " + skuInfo );

                    var product = _GetProductFromGoogleID(skuInfo.productId);
                    if(product == null)
                    {
                        Debug.LogWarning("Google IAP Product not found in InAppStore: " + skuInfo.productId);
                    }
                    else
                    {
                        // Info is replaced as a whole on each query rather than merged.
                        product.info = new InAppStoreProductInfo();

                        product.info.description = skuInfo.description;
                        product.info.title = skuInfo.title;
                        product.info.formattedPrice = skuInfo.price;
                        product.info.currencyCode = skuInfo.priceCurrencyCode;
                        // The price is first parsed from the formatted string. When micros are
                        // present they override it; for example, 1990000 micros gives 1.99.
                        product.info.SetPriceAndCurrencySymbolFromFormattedPrice(new DefaultProductInfoPriceAnalyser());

                        if(skuInfo.priceAmountMicros != 0)
                        {
                            product.info.price = skuInfo.priceAmountMicros / 1000000d;
                        }

                        // Net revenue uses whichever price was set last: the micros value if
                        // present, else the parsed one.
                        product.info.netRevenue = ComputeNetRevenue(
                            product.info.price,
                            product.info.currencyCode);
                    }
                }
            }
            else
            {
                Debug.Log("Google skuInfos NULL");
            }

            // Later queries skip this block, so restored-purchase events fire only once per
            // initialization.
            if(purchases != null && !_productListAlreadyReceived)
            {
                foreach( var purchase in purchases )
                {
                    Debug.Log( "Google Purchase: " + purchase );

                    var product = _GetProductFromGoogleID(purchase.productId);
                    if(product == null)
                    {
                        Debug.LogWarning("Google IAP Product not found in InAppStore: " + purchase.productId);
                    }
                    else if(!product.consumable)
	                {
                        // Ownership needs both the Purchased state and a valid signature.
                        // Otherwise false is remembered for the product.
                        bool owned = purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased;
                        product.purchased = owned && _IsSignatureValid(purchase);

                        if(product.purchased)
	                    {
                            _RememberProductPurchase(product,true);

                            InAppStorePurchaseInfo info = new InAppStorePurchaseInfo();
                            info.token = purchase.purchaseToken;
                            info.orderID = purchase.orderId;
                            info.restoredPurchase = true;

                            InAppStore.FireProductPurchaseSucceeded(product,info);

                            Validate(purchase, product, purchase.purchaseToken, true);
                        }
                        else
                        {
                            _RememberProductPurchase(product,false);

                            // An owned purchase with a bad signature fires validation failed. A
                            // purchase that is not owned fires nothing.
                            if(owned)
                            {
                                Debug.LogWarning("Google InAppBilling: purchase signature invalid");
                                Validate(purchase, product, purchase.purchaseToken, true);
                            }
                        }

                    }
                    else 
                    {
                        // Leftover consumables are consumed, and their success is reported through
                        // OnConsumePurchaseSucceeded with restoredPurchase false.
                        _ConsumeProduct(product, purchase.productId, purchase.purchaseToken);
                    }
                }
            }

            // The flag flips only after the purchases loop above, so a first result fires
            // Obtain_Success and every later one fires Update_Success.
            if(!_productListAlreadyReceived)
            {
                _productListAlreadyReceived = true;

                if( InAppStore.OnProductInfoObtain_Success != null)
                {
                    InAppStore.OnProductInfoObtain_Success();
                }
            }
            else
            {
                if( InAppStore.OnProductInfoUpdate_Success  != null)
                {
                    InAppStore.OnProductInfoUpdate_Success();
                }
            }
        }
       	
		void OnQueryInventoryFailed ( string errorMsg ) 
        {
            // Cleared so a later UpdateProductInfos can start a new query.
            _isDuringQueryInventory = false;

            Debug.LogWarning("OnQueryInventoryFailed " + errorMsg );

            if(!_productListAlreadyReceived)
            {
                // When the first query fails, purchases remembered from earlier sessions are
                // reported instead, before the failure that makes the game refuse purchases.
                _ReportAllRememberedNoneConsumables();

                if( InAppStore.OnProductInfoObtain_Failure != null)
                {
                    InAppStore.OnProductInfoObtain_Failure(errorMsg);
                }
            }
            else
            {
                if( InAppStore.OnProductInfoUpdate_Failure  != null)
                {
                    InAppStore.OnProductInfoUpdate_Failure(errorMsg);
                }
            }
		}

        /// <summary>
        /// Linear search over all store products; returns null when no product has this Google ID.
        /// </summary>
        InAppStoreProduct _GetProductFromGoogleID(string googleProductID)
        {
            return _store.products.FirstOrDefault(x => x.implementationID[GOOGLE_IMPLEMENTATION_ID] == googleProductID);
        }

        void _QueryInventory()
        {
            if(_isDuringQueryInventory)
            {
                Debug.Log( "_QueryInventory called again without first call finished" );
                return;
            }

            var googleProductIDList = _GetProductList();

            // Set before the plugin call and cleared only by the two query callbacks, so if
            // neither arrives, every later query is skipped.
            _isDuringQueryInventory = true;

            GoogleIAB.queryInventory(googleProductIDList.ToArray());
         
        }

        /// <summary>
        /// Products whose Google ID is null or empty are left out of the query.
        /// </summary>
        List<string> _GetProductList()
        {
            var result = new List<string>();

            foreach(var product in _store.products)
            {
                if(!String.IsNullOrEmpty(product.implementationID[GOOGLE_IMPLEMENTATION_ID]))
                {
                    result.Add(product.implementationID[GOOGLE_IMPLEMENTATION_ID]);
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Each flag is set to true here; the fields not set keep their class defaults.
        /// </summary>
        public InAppStoreImplementationFeatures GetSupportedFeatures()
        {
            var result = new InAppStoreImplementationFeatures();

            result.automaticallyRestoresTransactions = true;
            result.canRetrieveProductNameAndDescription = true;
            result.canRetrieveProductPriceCurrencyCode = true; 
            result.canRetrieveProductPrice = true;
            result.canUpdateProductInfo = true;
            result.canValidatePurchase = true;

            return result;
        }
        
        /// <summary>
        /// Before the first successful query this returns without querying or firing any event.
        /// </summary>
        public void UpdateProductInfos()
        {
             if(_productListAlreadyReceived)
            {
                if(_isDuringQueryInventory)
                {
                    Debug.LogWarning("UpdateProductInfos skipped because async product info retrieval is still running");
                    return;
                }

                _QueryInventory();
            }
        }

        /// <summary>
        /// Only logs a warning; restoring happens through the first inventory query instead.
        /// </summary>
        public void RestoreTransactions()
        {
            Debug.LogWarning("This feature is not supported on Google implementation");
        }

        public void ShowGeneralTermsAndConditions()
        {
        }

        /// <summary>
        /// Net equals gross ÷ (1 + VAT/100) × 0.70, truncated to cents. For example, 1.99 with VAT
        /// 19 gives 1.99/1.19 ≈ 1.6723, ×0.70 ≈ 1.1706, which becomes 1.17. With no tax settings,
        /// 1.99 × 0.70 = 1.393 becomes 1.39.
        /// </summary>
        double ComputeNetRevenue(double grossPrice, string currencyCode)
        {
            var net = grossPrice;

            var taxSettings = InAppStore.GetTaxSettings();
            if(taxSettings != null)
            {
                net = net / (1f + (taxSettings.GetVAT(currencyCode) / 100f));
            }

            net *= 0.70;

            net = RemoveBelowCents(net);

            return net;
        }

        /// <summary>
        /// Truncates toward zero instead of rounding, so 1.179 becomes 1.17. Values above about
        /// 21.47 million overflow the int cast.
        /// </summary>
        static double RemoveBelowCents(double netRevenue)
        {
            netRevenue = ((int)(netRevenue * 100)) / 100.0;
            return netRevenue;
        }

        /// <summary>
        /// Calls the static Java method verifyPurchase on com.prime31.util.Security with the public
        /// key, the purchase's original JSON and its signature. A new AndroidJavaClass is created
        /// on each call, so this only works on Android.
        /// </summary>
        bool _IsSignatureValid(GooglePurchase purchase)
        {
            string  b64Data = purchase.originalJson;
            string b64Signature = purchase.signature;
            var playerKey = this.GoogleBilling_PublicKey;

            AndroidJavaClass AndroidJavaClass = new AndroidJavaClass ("com.prime31.util.Security");

            return AndroidJavaClass.CallStatic<bool> ("verifyPurchase", playerKey, b64Data, b64Signature);
        }

        /// <summary>
        /// Rechecks the signature itself rather than trusting the caller. It then fires validation
        /// succeeded or validation failed with the given token and restore flag.
        /// </summary>
        void Validate(GooglePurchase purchase, InAppStoreProduct product, string token, bool restoredPurchase)
        {        
            bool isValid = _IsSignatureValid(purchase);

            InAppStorePurchaseInfo info = new InAppStorePurchaseInfo();
            info.token = token;
            info.orderID = purchase.orderId;
            info.restoredPurchase = restoredPurchase;

            if(isValid)
            {
                InAppStore.FireProductPurchaseValidationSucceeded(product, info);
            }
            else
            {
                InAppStore.FireProductPurchaseValidationFailed(product, info);
            }
        }
    }

	/// <summary>
	/// Capability flags that each implementation creates and partly overrides; fields it does not
	/// set keep these defaults.
	/// </summary>
	[Serializable]
	public class InAppStoreImplementationFeatures
	{
		public bool automaticallyRestoresTransactions = true;
		public bool canRetrieveProductPrice = true;
		public bool canRetrieveProductPriceCurrencyCode = false;
		public bool canRetrieveProductNameAndDescription = true;
		public bool canRetrieveVirtualCurrencyAmount = false;
        public bool canUpdateProductInfo = false;
	    public bool supportsSMSInterface = false;
        public bool supportsShowGeneralTermsAndConditions = false;
        public bool displaysConfirmationDialogues = true;
        public bool canValidatePurchase = false;
	}

}
