using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// The store used in the editor or when asked for: it initializes without a store, has no product infos
	/// and refuses every purchase, so nothing is had without paying.
	/// </summary>
	public class DebugInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation
	{
		public const string DEBUG_IMPLEMENTATION_ID = "Debug";

		public string GetImplementationID()
		{
			return DEBUG_IMPLEMENTATION_ID;
		}

		public void Initialize(InAppStore store)
		{
			if (InAppStore.OnInitialize_Success != null)
				InAppStore.OnInitialize_Success();

			if (InAppStore.OnProductInfoObtain_Failure != null)
				InAppStore.OnProductInfoObtain_Failure("The debug store has no product infos");
		}

		public void DeInitialize()
		{
		}

		public void Purchase(InAppStoreProduct product)
		{
			InAppStore.FireProductPurchaseFailed(product, "The debug store sells nothing");
		}

		public void RestoreTransactions()
		{
			if (InAppStore.OnRestoreTransactions_Failure != null)
				InAppStore.OnRestoreTransactions_Failure("The debug store has nothing to restore");
		}

		public void UpdateProductInfos()
		{
		}

		public void ShowGeneralTermsAndConditions()
		{
		}

		public InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			return new InAppStoreImplementationFeatures();
		}
	}
}
