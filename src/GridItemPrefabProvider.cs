/*
 * Supplies grid item prefabs under a configurable service name; every item gets the same assigned
 * prefab, and Awake logs a warning if none is assigned.
 */
using UnityEngine;
using TordeRel;

public class GridItemPrefabProvider<T> : InitializationBehaviour, IServiceName, IGridItemPrefabProvider<T> 
{
	[SerializeField]
	private string serviceName;

	[SerializeField]
	private GameObject _prefab;

    string IServiceName.InjectName { get { return serviceName; } }

    GameObject IGridItemPrefabProvider<T>.GetPrefab(T item)
    {
        return _prefab;
    }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		if (_prefab == null) 
		{
			Debug.LogWarning ("Prefab not assigned. " + this, this);
		}
	}
}
