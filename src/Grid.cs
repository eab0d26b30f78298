using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

/// <summary>
/// Grid.
/// </summary>
public class Grid<T> : InitializationBehaviour 
{
	[SerializeField]
	private string gridItemPrefabServiceName;

	/// <summary>
	/// items keeps insertion order for Clear. itemLookUp maps each item to its object and rules out
	/// duplicates. Both must always change together.
	/// </summary>
	private List<GridItemObject<T>> items;
	private Dictionary<T, GridItemObject<T>> itemLookUp;
	/// <summary>
	/// Numbers instances for names and sibling order. It only grows until Clear resets it to zero.
	/// </summary>
	private int counter;

	private IGridItemPrefabProvider<T> gridItemPrefabProvider;

	/// <summary>
	/// Initializes a new instance of the <see cref="Grid`1"/> class.
	/// </summary>
	public Grid()
	{
		items = new List<GridItemObject<T>>();
		itemLookUp = new Dictionary<T, GridItemObject<T>>();
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		// The prefab provider is resolved by the serialized gridItemPrefabServiceName.
		return 
			WaitAll (
				base.AwakeEx(), 
				GetService<IGridItemPrefabProvider<T>>(out gridItemPrefabProvider, gridItemPrefabServiceName)
			);
	}

	/// <summary>
	/// Add the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	private GridItemObject<T> Add(T item)
	{
		// An item already in the grid is ignored: no instance is created and null is returned.
		if (itemLookUp.ContainsKey (item))
		{
			return null;
		}

		// Incremented before CreateInstance reads it, so the first instance gets number 01.
		counter++;

		var ret = new GridItemObject<T>();
		ret.item = item;
		ret.gameObject = CreateInstance (item);

		items.Add (ret);
		itemLookUp.Add (item, ret);

		return ret;
	}

	/// <summary>
	/// Creates the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="item">Item.</param>
	private GameObject CreateInstance(T item)
	{
		GameObject ret;
		// The instance is created and bound while Initializer is locked. The lock is released when
		// the using block ends.
		using(Initializer.Lock())
		{
			var prefab = gridItemPrefabProvider.GetPrefab (item);
			ret = GameObjectHelper.Instantiate (prefab, transform, null, null, null, null, InstiantiateActive.AlwaysActivate);
			// With prefab "Item", counter 3 gives "Item 03" and counter 100 gives "Item 100".
			var name = prefab.name + " " + counter.ToString("00");
			ret.name = name;
			// The sibling index comes from counter, so instances are ordered by when they were
			// added.
			ret.transform.SetSiblingIndex(counter);

			// Only a prefab with a RootBinding<T> receives the item. Other prefabs get no data.
			var rootBinding = ret.GetComponent<RootBinding<T>>();
			if(rootBinding != null)
			{
				rootBinding.Set(item);
			}
		}

		return ret;
	}

	/// <summary>
	/// Remove the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	private void Remove(GridItemObject<T> item)
	{
		// Only an object still in the list is unregistered and destroyed, so a second removal does
		// nothing.
		if (items.Remove (item)) 
		{
			itemLookUp.Remove (item.item);
			GameObjectHelper.Destroy (item.gameObject);
		}
	}

	/// <summary>
	/// Remove the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	private void Remove(T item)
	{
		// The dictionary indexer throws KeyNotFoundException for an item that is not in the grid.
		Remove (itemLookUp [item]);
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		// Destroys every instance, then numbering restarts at 01.
		while(items.Count > 0)
		{
			Remove (items [items.Count - 1]);
		}

		counter = 0;
	}

	/// <summary>
	/// Sets the range.
	/// </summary>
	/// <param name="items">Items.</param>
	public void SetRange(IEnumerable<T> items)
	{
		// Makes the grid hold exactly the distinct items given and keeps the instances it already
		// has. Grid {a, b} with items {b, c} removes a and adds c. The items sequence is
		// enumerated twice.
		T[] itemsToRemove = itemLookUp.Keys.Except(items).ToArray();
		T[] itemsToAdd = items.Except(itemLookUp.Keys).ToArray();

		for (int i = 0; i < itemsToRemove.Length; i++) 
		{
			Remove (itemsToRemove [i]);
		}

		// New items get counter values above the existing ones, so they sort after them.
		for (int i = 0; i < itemsToAdd.Length; i++) 
		{
			Add (itemsToAdd [i]);
		}
	}
}

/// <summary>
/// Grid item object.
/// </summary>
public class GridItemObject<T>
{
	public T item;
	public GameObject gameObject;
}
