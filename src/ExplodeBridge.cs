/*
 * Breaks the bridge apart in stages when the Explosion service reports an explosion. It subscribes
 * on enable and unsubscribes on disable, and the services must be resolved by AwakeEx first.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class ExplodeBridge : InitializationBehaviour 
{
	TordeRel.Explosion explosion;
	BridgeController bridgeController;

	float explosionRadius = 8.0f;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<BridgeController>(out bridgeController),
			GetService<TordeRel.Explosion>(out explosion)
		);
	}

	protected override void OnEnableEx()
	{
		this.explosion.Exploded += this.OnExploded;
	}

	protected override void OnDisableEx()
	{
		this.explosion.Exploded -= this.OnExploded;
	}

	void OnExploded()
	{
		StartCoroutine(this.AsyncExplode());
	}

	IEnumerable AsyncExplode ()
	{
		// Waits one physics step, then destroys joints in four widening circles around this
		// object: radii 2, 4, 6 and 8 units with the default radius of 8, each step 0.075 s plus a
		// fixed update apart.
		yield return new WaitForFixedUpdate();

		int steps = 4;
		int stepIdx = 1;
		while(true)
		{
			this.DestroyBridgeJoints((float)stepIdx / steps);
			if(stepIdx >= steps)
			{
				break;
			}
			yield return new WaitForSeconds((1.0f / steps) * 0.3f);
			yield return new WaitForFixedUpdate();
			++stepIdx;
		}
	}

	void DestroyBridgeJoints(float radiusScale)
	{
		bridgeController.DestroyAllJointsWithinRadius(
			BridgeController.CoordPlane(this.transform.position),
			this.explosionRadius * radiusScale
		);
	}
}
