using System.Collections;
using TordeRel;

public class IsMaterialSelectedVisibility: Visibility
{
	[Injected]
	private IBinding<BridgeLinkType> material;

	[Injected]
	private BridgeBuilder gameInputController;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll( base.AwakeEx(),
			GetService(out material),
			GetService(out gameInputController)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if( HasChanged ( gameInputController ) || IsChanging( material ) ) {			
			// Shown only while the builder's current type equals this material; rechecked when
			// either changes.
			SetVisible( gameInputController.GetCurrentBuildType() == material.Data );
		}
	}
}
