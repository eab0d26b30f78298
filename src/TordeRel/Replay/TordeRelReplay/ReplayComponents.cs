/*
 * Builds the replay components for one GameObject, each binding a live component to its section of
 * the GameObjectTrack. The GameObject and Transform components are always added first. Optional
 * components follow in a fixed order, only when GetComponent finds them on the object, and only
 * the first of each type is used.
 */
using ProtoBuf.UnityDataTypes;
using TordeRel.Replay.TordeRelReplay.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TordeRel.Replay.TordeRelReplay
{
	public class ReplayComponents
	{
		/// <summary>
		/// A capacity of 2 matches the two components that are always added.
		/// </summary>
		public List<IReplayComponent> replayComponents = new List<IReplayComponent>(2);

		public ReplayComponents(GameObject gameObject, GameObjectTrack gameObjectTrack, GameObjectTrackPlayer.RecordingOptions recordingOptions, bool globalTransforms, ReplayAudioClips replayAudioClips)
		{
			// add transform component
			this.replayComponents.Add(new GameObjectReplayComponent(gameObject, gameObjectTrack.gameObject, recordingOptions.samplingInterval));
			// globalTransforms selects world-space rather than local transform recording.
			this.replayComponents.Add(new TransformReplayComponent(gameObject.transform, gameObjectTrack.transform, recordingOptions, globalTransforms));

			// add optional components
			BridgeLinkColor bridgeLinkColor = gameObject.GetComponent<BridgeLinkColor>();
			if (bridgeLinkColor != null)
			{
				this.replayComponents.Add(new BridgeLinkColorReplayComponent(bridgeLinkColor, gameObjectTrack.bridgeLinkColor, recordingOptions.samplingInterval));
			}

			// Renderer is a base type, so a skinned mesh gets both this component and the
			// SkinnedMeshRenderer one below.
			Renderer renderer = gameObject.GetComponent<Renderer>();
			if (renderer != null)
			{
				this.replayComponents.Add(new RendererReplayComponent(renderer, gameObjectTrack.renderer, recordingOptions.samplingInterval));
			}

			Text uiText = gameObject.GetComponent<Text>();
			if (uiText != null)
			{
				this.replayComponents.Add(new UiTextReplayComponent(uiText, gameObjectTrack.uiText, recordingOptions.samplingInterval));
			}

			SkinnedMeshRenderer skinnedMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
			if (skinnedMeshRenderer != null)
			{
				// This one receives the full recording options instead of just the sampling
				// interval.
				this.replayComponents.Add(new SkinnedMeshRendererReplayComponent(skinnedMeshRenderer, gameObjectTrack.skinnedMeshRenderer, recordingOptions));
			}

			ParticleSystem particleSystem = gameObject.GetComponent<ParticleSystem>();
			if (particleSystem != null)
			{
				this.replayComponents.Add(new ParticleSystemReplayComponent(particleSystem, gameObjectTrack.particleSystem, recordingOptions.samplingInterval));
			}

			VehicleCollisionEffectsMaterialColor vehicleCollisionEffectsMaterialColor = gameObject.GetComponent<VehicleCollisionEffectsMaterialColor>();
			if (vehicleCollisionEffectsMaterialColor != null)
			{
				this.replayComponents.Add(new VehicleCollisionEffectsMaterialColorReplayComponent(vehicleCollisionEffectsMaterialColor, gameObjectTrack.vehicleCollisionEffectsMaterialColor, recordingOptions.samplingInterval));
			}

			ActivateCameraBlur activateCameraBlur = gameObject.GetComponent<ActivateCameraBlur>();
			if (activateCameraBlur != null)
			{
				this.replayComponents.Add(new ActivateCameraBlurReplayComponent(activateCameraBlur, gameObjectTrack.activateCameraBlur, recordingOptions.samplingInterval));
			}
			
			AudioSource audioSource = gameObject.GetComponent<AudioSource>();
			if (audioSource != null)
			{
				// Audio also receives the shared audio clip registry.
				this.replayComponents.Add(new AudioSourceReplayComponent(audioSource, gameObjectTrack.audioSource, recordingOptions.samplingInterval, replayAudioClips));
			}
		}
	}
}
