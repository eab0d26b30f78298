/*
 * On click, hands the bound bridge link type to the bridge builder as its current build type.
 * While the material binding is not bound, a click does nothing.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class SelectMaterialButton : Button 
{
	[Injected]
	IBinding<BridgeLinkType> material;
	[Injected]
	BridgeBuilder bridgeBuilder;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx (),
			GetService (out material),
			GetService (out bridgeBuilder)
		);
	}

	protected override void OnClicked()
	{
		if (material.IsBound) 
			bridgeBuilder.SetCurrentBuildType(material.Data);
	}
}
