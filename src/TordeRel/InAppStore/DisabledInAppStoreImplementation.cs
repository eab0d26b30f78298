/*
 * Reports the ID "Disabled" and acts as a store back end that never works. Initialize reports
 * failure at once through the static InAppStore.OnInitialize_Failure callback, and every other
 * call returns without acting.
 */
namespace TordeRel.InAppStore
{
	/// <summary>The store when it is switched off: initializing fails, and nothing else does anything.</summary>
	public class DisabledInAppStoreImplementation : IInAppStoreImplementation
	{
		public const string DISABLED_IMPLEMENTATION_ID = "Disabled";

		public string GetImplementationID()
		{
			return DISABLED_IMPLEMENTATION_ID;
		}

		public void Initialize(InAppStore store)
		{
			// When no handler is attached, the failure is dropped without any other signal.
			if (InAppStore.OnInitialize_Failure != null)
				InAppStore.OnInitialize_Failure("The in-app store is disabled");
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
