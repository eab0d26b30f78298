using UnityEngine;

/// <summary>
/// Picks the prefab that shows an item in a grid.
/// </summary>
public interface IGridItemPrefabProvider<T>
{
	GameObject GetPrefab(T item);
}
