/*
 * Button that asks the in-app store to restore earlier transactions.
 */
using TordeRel;
using TordeRel.InAppStore; 

public class RestorePurchasesButton : Button  {
	protected override void OnClicked() {
		InAppStore.RestoreTransactions();
	}
}
