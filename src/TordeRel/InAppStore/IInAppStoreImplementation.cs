namespace TordeRel.InAppStore
{
	/// <summary>
	/// One store's billing, driven by InAppStore. Results come back through InAppStore's static callbacks
	/// and Fire methods.
	/// </summary>
	public interface IInAppStoreImplementation
	{
		string GetImplementationID();
		void Initialize(InAppStore store);
		void DeInitialize();
		void Purchase(InAppStoreProduct product);
		void RestoreTransactions();
		void UpdateProductInfos();
		void ShowGeneralTermsAndConditions();
		InAppStoreImplementationFeatures GetSupportedFeatures();
	}
}
