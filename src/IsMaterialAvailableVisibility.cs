/*
 * Shows an element only when the bound level's material list contains the bound material; this is
 * rechecked when the level has changed or the material binding is changing.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class IsMaterialAvailableVisibility: Visibility
{
	[Injected]
	private IBinding<BridgeLinkType> material;

	[Injected]
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll( base.AwakeEx(),
			GetService(out material),
			GetService(out level)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if( HasChanged ( level ) || IsChanging( material ) ) {			
			SetVisible( level.Data.materials.Contains( material.Data ) );
		}
	}
}
