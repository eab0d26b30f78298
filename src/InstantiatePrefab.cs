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
		
		// Runs on every enable; instance keeps only the latest copy.
		if (prefab != null)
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
