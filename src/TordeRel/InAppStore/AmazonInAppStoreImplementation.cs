// Stand-in for the game's wrapper over Amazon's in-app purchasing plug-in, which is not available here: initializing
// fails, so the game offers no purchases.
using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// Amazon's in-app purchasing. Its plug-in is not part of this build, so initializing fails and the game
	/// offers no purchases.
	/// </summary>
	public class AmazonInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation
	{
		public const string AMAZON_IMPLEMENTATION_ID = "Amazon";

		public string GetImplementationID()
		{
			return AMAZON_IMPLEMENTATION_ID;
		}

		public void Initialize(InAppStore store)
		{
			if (InAppStore.OnInitialize_Failure != null)
				InAppStore.OnInitialize_Failure("Amazon in-app purchasing is not available");
		}

		public void DeInitialize()
		{
		}

		public void Purchase(InAppStoreProduct product)
		{
			InAppStore.FireProductPurchaseFailed(product, "Amazon in-app purchasing is not available");
		}

		public void RestoreTransactions()
		{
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
