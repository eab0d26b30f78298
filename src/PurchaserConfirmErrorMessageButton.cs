/*
 * Button that clears the Purchaser's error message, which lets the error window close.
 */
using System.Collections;

using TordeRel;

public class PurchaserConfirmErrorMessageButton : Button {
	private Purchaser purchaser;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out purchaser)
		);
	}

	protected override void OnClicked() {
		purchaser.ConfirmErrorMessage();
	}
}
