/*
 * Shows an element only when the bridge builder's current build type equals the bound material;
 * this is rechecked when the builder has changed or the material binding is changing.
 */
using System.Collections;
using TordeRel;

public class IsMaterialSelectedVisibility: Visibility
{
	[Injected]
	private IBinding<BridgeLinkType> material;

	[Injected]
	private BridgeBuilder bridgeBuilder;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll( base.AwakeEx(),
			GetService(out material),
			GetService(out bridgeBuilder)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if( HasChanged ( bridgeBuilder ) || IsChanging( material ) ) {			
			SetVisible( bridgeBuilder.GetCurrentBuildType() == material.Data );
		}
	}
}
