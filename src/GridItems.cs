using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

/// <summary>
/// Keeps a Grid&lt;TItem&gt; in step with the items that GetItems derives from a named TSource
/// binding.
/// </summary>
public abstract class GridItems<TSource, TItem> : InitializationBehaviour
{
	[SerializeField]
	private string sourceName;

	[Injected]
	protected IBinding<TSource> source;

	private Grid<TItem> grid;

	protected abstract IEnumerable<TItem> GetItems(TSource source);

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		return
			WaitAll (
				base.AwakeEx (),
				GetService<IBinding<TSource>>(out source, sourceName),
				GetService<Grid<TItem>>(out grid)
			);
	}

	/// <summary>
	/// Raises the service changed event.
	/// </summary>
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged ();

		// Rebuilds only when the source binding reports a change.
		if (HasChanged (source)) 
		{
			UpdateItems ();
		}
	}

	/// <summary>
	/// Raises the disable ex event.
	/// </summary>
	protected override void OnDisableEx ()
	{
		// Disabling destroys every grid item object.
		if (grid != null) 
		{
			grid.Clear ();
		}

		base.OnDisableEx ();
	}

	/// <summary>
	/// Updates the items.
	/// </summary>
	protected void UpdateItems()
	{
		// An unbound source empties the grid, so no stale items stay on screen.
		if (source.IsBound) 
		{
			grid.SetRange (GetItems(source.Data));
		} 
		else 
		{
			grid.Clear ();
		}
	}
}
