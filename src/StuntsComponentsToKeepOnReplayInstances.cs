/*
 * Returns a fixed list of component types to keep on replay instances, covering rendering, UI,
 * particle, camera, audio and game-specific visual components. The same static list object is
 * returned on every call, so any change a caller makes to it applies to all later callers.
 */
using TordeRel.Replay.TordeRelReplay;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StuntsComponentsToKeepOnReplayInstances : ComponentsToKeepOnReplayInstances
{
	private static readonly List<Type> componentsToKeep = new List<Type>
	{
		typeof(Transform),
		typeof(MeshFilter),
		typeof(MeshRenderer),
		typeof(SkinnedMeshRenderer),
		typeof(SpriteRenderer),
		typeof(CanvasRenderer),
		typeof(Text),
		typeof(Image),
		typeof(ParticleEmitter),
		typeof(ParticleAnimator),
		typeof(ParticleRenderer),
		typeof(ParticleSystem),
		typeof(ParticleSystemRenderer),
		typeof(Camera),
		typeof(GUILayer),
		typeof(AudioListener),
		typeof(AudioSource),
		typeof(BridgeLinkColor),
		typeof(GameObjectLabel),
		typeof(MegaModifyObject),
		typeof(MegaMorph),
		typeof(Projector),
		typeof(VisualCenter),
		typeof(VehicleCollisionEffectsMaterialColor),
		typeof(ActivateCameraBlur)
	};

	public override List<Type> GetComponentsToKeepOnReplayInstances()
	{
		return StuntsComponentsToKeepOnReplayInstances.componentsToKeep;
	}
}
