/*
 * Shows this object only when the bound level data reports that all unlock items are collected,
 * checked on each service change.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsUnlockItemCollectedVisibility : Visibility 
{
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			this.GetService(out level)
			);
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		SetVisible(level.Data.allUnlockItemsCollected);
	}
}
