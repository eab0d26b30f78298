/*
 * Supplies the coin package at a 1-based inspector index from the Configuration service, once that
 * service has been obtained during AwakeEx.
 */
using System.Collections;

using UnityEngine;

using TordeRel;

public class CoinPackageConfigurationBinding : Binding<CoinPackageConfiguration>
{
	[SerializeField]
	private int index = 1;
	private Configuration configuration;

	protected override IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out configuration)
		);
	}

	protected override CoinPackageConfiguration GetData()
	{
		// The index is 1-based, so index 1 reads element 0; a value outside 1..Count fails the
		// lookup.
		return configuration.coinPackageConfigurations[index - 1];
	}
}
