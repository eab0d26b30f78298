using UnityEngine;
using TordeRel;

public class InstantiatePrefab : InitializationBehaviour 
{
	[SerializeField]
	private GameObject prefab;
	
	private GameObject instance;

	protected override void OnEnableEx ()
	{
		base.OnEnableEx ();
		
		// Runs on every enable; the copy made on an earlier enable is kept.
		if (prefab != null && instance == null)
			instance = GameObjectHelper.Instantiate(prefab, this.transform, null, null, null, null, InstiantiateActive.AlwaysActivate);
	}
	
	protected override void OnDestroyEx ()
	{
		base.OnDestroyEx ();
		
		if (instance != null)
		{
			DestroyImmediate(instance);
			instance = null;
		}
	}
}
