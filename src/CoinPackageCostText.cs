/*
 * Shows the bound coin package's cost through RealMoney.ToString, which returns its formatted
 * price.
 */
using UnityEngine.UI;

using TordeRel;

public class CoinPackageCostText : UIText<IBinding<CoinPackageConfiguration>>
{
	protected override string GetText(IBinding<CoinPackageConfiguration> coinPackageConfigurationBinding)
	{
		return coinPackageConfigurationBinding.Data.cost.ToString();
	}
}
