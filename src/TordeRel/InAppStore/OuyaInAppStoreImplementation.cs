/*
 * An IInAppStoreImplementation registered under the "Ouya" ID, with empty bodies for
 * initialization, purchase and product updates. RestoreTransactions only logs a warning.
 */
using System.Linq;
using UnityEngine;

namespace TordeRel.InAppStore
{
	public class OuyaInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation
	{
		public const string OUYA_IMPLEMENTATION_ID = "Ouya";

		/// <summary>
		/// Exposed for setup in the inspector; nothing in this class reads it.
		/// </summary>
		public string OuyaDeveloperId;

		protected InAppStore _store;

		#region IInAppStorePlugin implementation

		public string GetImplementationID ()
		{
			return OUYA_IMPLEMENTATION_ID;
		}

		public void Initialize(InAppStore store)
		{
		}

		/// <summary>
		/// Uses First, so unlike the Google lookup it throws InvalidOperationException instead of
		/// returning null when no product matches.
		/// </summary>
		InAppStoreProduct _GetProductFromOUYAId(string ouyaProductId)
		{
			return _store.products.First(x => x.implementationID[OUYA_IMPLEMENTATION_ID] == ouyaProductId);
		}

		public void DeInitialize ()
		{
		}

		public void Purchase(InAppStoreProduct product)
		{
		}

		public void RestoreTransactions()
		{
			Debug.LogWarning("This feature is not supported on OUYA implementation");
		}

		public void UpdateProductInfos()
		{

		}

		public void ShowGeneralTermsAndConditions()
		{

		}

		/// <summary>
		/// All three flags set here are set to true, which they already default to, so the result
		/// equals the default features.
		/// </summary>
		public InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			var result = new InAppStoreImplementationFeatures();
			result.canRetrieveProductNameAndDescription = true;
			result.canRetrieveProductPrice = true;
			result.automaticallyRestoresTransactions = true;

			return result;
		}

		#endregion
	}
}
