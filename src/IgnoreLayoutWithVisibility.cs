/*
 * Makes a LayoutElement follow a Visibility service: when visibility changes, the element is
 * excluded from layout unless visibility is known and true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class IgnoreLayoutWithVisibility : InitializationBehaviour
{
	private Visibility visibility;

	private LayoutElement layout;

	protected override IEnumerable AwakeEx()
	{
		layout = GetComponent<LayoutElement>();

		return 
			WaitAll (
				base.AwakeEx (),
				GetService<Visibility>(out visibility)
			);
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (HasChanged (visibility)) 
		{
			if (visibility.IsVisible != null) 
			{
				layout.ignoreLayout = !(visibility.IsVisible.Value);
			} 
			else 
			{
				// An unknown (null) visibility also removes the element from layout.
				layout.ignoreLayout = true;
			}
		}
	}
}
