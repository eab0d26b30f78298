/*
 * When a collider enters this trigger, spawns the effect prefab at the collider's x and z but at
 * the surface mesh's height. It also plays the WaterSplash sound unless that sound is already
 * playing.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class SpawnWaterCollisionEffects: InitializationBehaviour
{
	public GameObject effectPrefab;
	public GameObject surfaceMesh;
	private DriveModeAudioController audioController;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(),
			GetService(out audioController)
		);
	}
     
    void OnTriggerEnter(Collider otherCollider)
    {
        float surfaceHeight = surfaceMesh.transform.position.y;
        Vector3 pos = otherCollider.transform.position;
        Object.Instantiate(effectPrefab, new Vector3(pos.x, surfaceHeight, pos.z), Quaternion.identity);
        if(!audioController.IsPlaying("WaterSplash")) audioController.Play("WaterSplash");
    }
}
