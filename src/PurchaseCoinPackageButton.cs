/*
 * Button that asks the Purchaser to buy the coin package supplied by the nearest coin package
 * binding service.
 */
using System.Collections;

using TordeRel;

public class PurchaseCoinPackageButton : Button {
	private Purchaser purchaser;
	private IBinding<CoinPackageConfiguration> coinPackageConfigurationBinding;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out purchaser),
			this.GetService(out coinPackageConfigurationBinding)
		);
	}

	protected override void OnClicked() {
		// Purchaser ignores the request while another purchase runs or while product infos are
		// invalid.
		purchaser.Purchase(coinPackageConfigurationBinding.Data.id);
	}
}
