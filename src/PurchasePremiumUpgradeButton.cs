/*
 * Button that buys the premium upgrade, looking up its configuration entry once after the
 * Purchaser and Configuration services arrive.
 */
using System.Linq;
using System.Collections;

using TordeRel;

public class PurchasePremiumUpgradeButton : Button
{
	private Purchaser purchaser;
	private Configuration configuration;
	private NonConsumableConfiguration premiumUpgrade;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out purchaser),
			this.GetService(out configuration)
		);

		// First throws if the configuration lacks a non-consumable with the premium upgrade id.
		premiumUpgrade = configuration.nonConsumableConfigurations.First(n => n.id == NonConsumableConfiguration.premiumUpgradeName);
	}

	protected override void OnClicked()
	{
		purchaser.Purchase(premiumUpgrade.id);
	}
}
