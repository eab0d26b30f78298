/*
 * Fills a localized text token with the premium upgrade's price, found in the Configuration's
 * non-consumables by the fixed premium upgrade id.
 */
using System.Linq;

using UnityEngine.UI;

using TordeRel;

public class PremiumUpgradeCostText : TokenReplacingLocalizedText<Configuration>
{
	protected override void GetValueString(Configuration configuration, out string serviceString)
	{
		// First throws InvalidOperationException when no non-consumable has that id.
		var premiumUpgrade = configuration.nonConsumableConfigurations.First(n => n.id == NonConsumableConfiguration.premiumUpgradeName);
		serviceString = premiumUpgrade.cost.ToString();
	}
}
