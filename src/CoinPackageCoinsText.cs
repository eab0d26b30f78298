/*
 * Displays the bound coin package's coin count as the replacement value for a localized text's
 * token.
 */
using UnityEngine.UI;

using TordeRel;

public class CoinPackageCoinsText : TokenReplacingLocalizedText<IBinding<CoinPackageConfiguration>>
{
	protected override void GetValueString(IBinding<CoinPackageConfiguration> coinPackageConfigurationBinding, out string serviceString)
	{
		serviceString = coinPackageConfigurationBinding.Data.coins.ToString();
	}
}
