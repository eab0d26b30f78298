/*
 * Shows the clear-construction control only while the stunts input's tutorial flag allows
 * clearing; visibility is reapplied on every service change.
 */
using System.Collections;
using TordeRel;

public class ClearConstructionButtonVisibility: Visibility
{
	private StuntsInput stuntsInput;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll( base.AwakeEx(),
			GetService(out stuntsInput)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible( stuntsInput.tutorialAllowsConstructionClearing );	
	}
}
