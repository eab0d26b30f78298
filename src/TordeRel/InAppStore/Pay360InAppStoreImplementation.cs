/*
 * Adapts Pay360Controller to the InAppStore implementation interface under the id "360".
 * Initialize gets the controller from the same GameObject, initializes it, reports success and the
 * remembered non-consumables, and then subscribes to the controller's purchase events. A purchase
 * maps the store product to its "360" id, reads the price fields from the controller's product
 * list and starts the payment. When the success event arrives, the id is mapped back, the purchase
 * is remembered, and the store's success and validation-success events fire one after the other.
 */
using UnityEngine;
using Syvovio.Pay360.Standalone;

namespace TordeRel.InAppStore
{
    /// <summary>
    /// RequireComponent makes Unity add a Pay360Controller to this GameObject, which Initialize
    /// then fetches with GetComponent.
    /// </summary>
    [RequireComponent(typeof(Pay360Controller))]
    public class Pay360InAppStoreImplementation : InAppStoreImplementationWithRememberIAPs, IInAppStoreImplementation
    {

        /// <summary>
        /// Key under which each product's implementationID holds its Pay360 product id.
        /// </summary>
        public const string PAY360_IMPLEMENTATION_ID = "360";
        private Pay360Controller Pay360Controller { get; set; }

        public string GetImplementationID()
        {
            return PAY360_IMPLEMENTATION_ID;
        }

        private static bool IsLandscape
        {
            get
            {
                return Screen.width > Screen.height;
            }
        }

        /// <summary>
        /// If the controller's Initialize throws, the exception propagates, so neither the success
        /// callback nor the event subscriptions happen.
        /// </summary>
        public void Initialize(InAppStore store)
        {
            _store = store;

            this.Pay360Controller = GetComponent<Pay360Controller>();
            this.Pay360Controller.Initialize();

            if (InAppStore.OnInitialize_Success != null)
            {
                InAppStore.OnInitialize_Success();
            }

            _ReportAllRememberedNoneConsumables();

            this.Pay360Controller.OnPurchaseSucceeded += OnPurchaseSucceeded;
            this.Pay360Controller.OnPurchaseFailed += OnPurchaseFailed;
        }

        /// <summary>
        /// Removes the handlers that Initialize added.
        /// </summary>
        public void DeInitialize()
        {
            this.Pay360Controller.OnPurchaseSucceeded -= OnPurchaseSucceeded;
            this.Pay360Controller.OnPurchaseFailed -= OnPurchaseFailed;

        }

        public void Purchase(InAppStoreProduct product)
        {
            string productId = InAppStore.GetProductImplementationID(product);
            Debug.Log("Requesting purchase of product with Id " + productId);
            this.RequestPurchase(product);

        }

        public void RestoreTransactions()
        {
            Debug.LogError("Not implemented!");
        }

        public void UpdateProductInfos()
        {
            Debug.LogError("Not implemented!");
        }

        public void ShowGeneralTermsAndConditions()
        {
            Debug.LogError("Not implemented!");
        }

        /// <summary>
        /// Reports no automatic restore and no retrieval of price, name or description.
        /// </summary>
        public InAppStoreImplementationFeatures GetSupportedFeatures()
        {
            var features = new InAppStoreImplementationFeatures();
            features.automaticallyRestoresTransactions = false;
            features.canRetrieveProductPrice = false;
            features.canRetrieveProductNameAndDescription = false;
            return features;
        }


        /// <summary>
        /// The product is remembered before the success event fires, and Validate then fires
        /// validation success with the same token.
        /// </summary>
        private void OnPurchaseSucceeded(Pay360Purchase purchase)
        {
            InAppStoreProduct productFrom360Id = GetProductFrom360Id(purchase.productId);
            Logger.Log("OnPurchaseSucceeded(inAppStoreProduct.productID: " + productFrom360Id.productID + ")");

            _RememberProductPurchase(productFrom360Id, true);

            InAppStorePurchaseInfo info = new InAppStorePurchaseInfo();
            info.token = purchase.purchaseToken;
            info.restoredPurchase = false;
            InAppStore.FireProductPurchaseSucceeded(productFrom360Id, info);

            this.Validate(productFrom360Id, purchase.purchaseToken);
        }

        private void OnPurchaseFailed(Pay360Purchase purchase)
        {
            InAppStoreProduct productFrom360Id = GetProductFrom360Id(purchase.productId);
            Logger.LogError("OnPurchaseFailed(inAppStoreProduct.productID: " + productFrom360Id.productID + ")");

            InAppStore.FireProductPurchaseFailed(productFrom360Id, purchase.error);
        }


        /// <summary>
        /// Compares productId with each store product's "360" entry and returns the first match;
        /// otherwise it logs an error and returns null.
        /// </summary>
        InAppStoreProduct GetProductFrom360Id(string productId)
        {
            foreach (InAppStoreProduct product in _store.products)
            {
                string idFrom360Store = product.implementationID[GetImplementationID()];
                if (productId == idFrom360Store)
                {
                    return product;
                }
            }

            Logger.LogError("Failed to find InAppStoreProduct from given id \'" + productId + "\'");
            return null;
        }


        /// <summary>
        /// Nothing is checked here: a payment that the plug-in reports as made counts as valid.
        /// </summary>
        void Validate(InAppStoreProduct product, string token)
        {
            InAppStorePurchaseInfo info = new InAppStorePurchaseInfo();
            info.token = token;
            info.restoredPurchase = false;
            InAppStore.FireProductPurchaseValidationSucceeded(product, info);
        }

        #region Public API

        public void LoginPay360User()
        {
            this.Pay360Controller.LoginPay360User();
        }

        #endregion

        /// <summary>
        /// Reads the price, exchange rate, name and extra fields from the controller's
        /// Pay360Product entry, looked up by the product's "360" id.
        /// </summary>
        void RequestPurchase(InAppStoreProduct inAppStoreProduct)
        {
            ImplementationIDContainer implementationIdContainer = inAppStoreProduct.implementationID;
            string productId = implementationIdContainer[PAY360_IMPLEMENTATION_ID];

            Pay360Product platformProductInfo = this.Pay360Controller.GetPay360Product(productId);
            double moneyAmount = platformProductInfo.moneyAmount;
            int exchangeRate = platformProductInfo.exchangeRate;
            string productName = platformProductInfo.productName;
            string appExtensionInformation1 = platformProductInfo.appExtensionInformation1;
            string appExtensionInformation2 = platformProductInfo.appExtensionInformation2;
            string unicomProductId = platformProductInfo.unicomProductId;

            this.Pay360Controller.Purchase(productId, moneyAmount, exchangeRate, productName, appExtensionInformation1, appExtensionInformation2, unicomProductId);
        }
    }
}
