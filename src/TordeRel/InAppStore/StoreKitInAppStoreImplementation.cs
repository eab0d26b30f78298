/*
 * Abstract base for StoreKit store implementations. Subclasses supply only the implementation ID,
 * and every interface method here has an empty body apart from GetSupportedFeatures.
 */
using UnityEngine;
using Prime31;

namespace TordeRel.InAppStore
{
    public abstract class StoreKitInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation
	{
		#region IInAppStorePlugin implementation
		
    private const string sandboxURL = "https://sandbox.itunes.apple.com/verifyReceipt";
    private const string releaseURL = "https://buy.itunes.apple.com/verifyReceipt";


		/// <summary>
		/// Each subclass returns its own key, and the store uses that key to pick entries from
		/// product implementationIDs.
		/// </summary>
		public abstract string GetImplementationID();
		
		protected InAppStore _store;
		protected bool _productListAlreadyReceived;

		public void Initialize(InAppStore store)
		{
		}
		
		public void DeInitialize()
		{
        }
		
		public void Purchase(InAppStoreProduct product)
		{
		}
		
		public void RestoreTransactions()
		{
		}

		/// <summary>
		/// Automatic restore, which defaults to true, is turned off. Currency code, info updates
		/// and validation, which default to false, are turned on.
		/// </summary>
		public InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			var result = new InAppStoreImplementationFeatures();

            result.automaticallyRestoresTransactions = false;
            result.canRetrieveProductNameAndDescription = true;
            result.canRetrieveProductPrice = true;
            result.canRetrieveProductPriceCurrencyCode = true; 
            result.canUpdateProductInfo = true;
            result.canValidatePurchase = true;

			return result;
		}

        public void UpdateProductInfos()
        {
        }

        public void ShowGeneralTermsAndConditions()
        {

        }

        #endregion
    }
}
