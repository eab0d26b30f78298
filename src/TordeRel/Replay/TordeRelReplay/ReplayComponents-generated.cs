/*
 * Replay handlers for Unity and game components, each built on ReplayComponent. Record reads the
 * live component at a recording time and appends a keyframe only when Keyframes.EndsWith reports
 * that the track does not already end with that value, using a tolerance where one is given. Play
 * evaluates the keyframes at a playback time and writes the result back to the component.
 * Continuous values such as position, rotation, scale, volume, pitch and color are blended with
 * Interpolator, while flags, text, blend-shape weights and particle sets take the left keyframe
 * from KeyframeSampler.Sample. Some fields are not keyframed but are overwritten on each sample or
 * captured once.
 */
namespace TordeRel.Replay.TordeRelReplay {
	using UnityEngine;
	using ProtoBuf.UnityDataTypes;
	using System.Linq;
	using TordeRel.Replay.TordeRelReplay.Serialization;

	/// <summary>
	/// Position and rotation are taken in world or local space as globalTransforms selects. Scale
	/// is always local, in both Record and Play.
	/// </summary>
	public class TransformReplayComponent : ReplayComponent<Transform, SerializedTransform> {

		float positionTolerance;
		float rotationTolerance;
		float scaleTolerance;
		bool globalTransforms;

		public TransformReplayComponent(Transform component, SerializedTransform serializedComponent, GameObjectTrackPlayer.RecordingOptions recordingOptions, bool globalTransforms) : base(component, serializedComponent, recordingOptions.samplingInterval) {
			this.positionTolerance = recordingOptions.positionTolerance;
			this.rotationTolerance = recordingOptions.rotationTolerance;
			this.scaleTolerance = recordingOptions.scaleTolerance;
			this.globalTransforms = globalTransforms;
		}

		protected override void Record(float time) {
			var positionValue = globalTransforms ? component.position : component.localPosition;
			var positionKeyframes = serializedComponent.positionKeyframes;
			// A property adds nothing while the track already ends with its value within that
			// property's tolerance. Before a new keyframe goes in, EnsureCorrectInterpolation may
			// first insert a hold keyframe.
			if (!Keyframes.EndsWith(positionKeyframes, time, positionValue, positionTolerance)) {
				EnsureCorrectInterpolation(time, positionKeyframes);
				// x is stored as a full float, while time, y and z are narrowed to Float16.
				positionKeyframes.Add(new StuntsPositionKeyframe { 
						time = (Float16) time, 
						x = positionValue.x,
						y = (Float16) positionValue.y,
						z = (Float16) positionValue.z,
					});
			}
			var rotationValue = globalTransforms ? component.rotation : component.localRotation;
			var rotationKeyframes = serializedComponent.rotationKeyframes;
			if (!Keyframes.EndsWith(rotationKeyframes, time, (SerializedQuaternion) rotationValue, rotationTolerance)) {
				EnsureCorrectInterpolation(time, rotationKeyframes);
				rotationKeyframes.Add(new QuaternionKeyframe { 
						time = (Float16) time, 
						value = (SerializedQuaternion) rotationValue,
					});
			}
			var scaleValue = component.localScale;
			var scaleKeyframes = serializedComponent.scaleKeyframes;
			if (!Keyframes.EndsWith(scaleKeyframes, time, (SerializedVector3) scaleValue, scaleTolerance)) {
				EnsureCorrectInterpolation(time, scaleKeyframes);
				scaleKeyframes.Add(new Vector3Keyframe { 
						time = (Float16) time, 
						value = (SerializedVector3) scaleValue,
					});
			}
		}

		protected override void Play(float time) {
			var positionKeyframes = serializedComponent.positionKeyframes;
			// Position and rotation are blended between the keyframes around time and only then
			// written to the component.
			var positionValue = Interpolator.Interpolate(KeyframeSampler.Sample(positionKeyframes, time), time);
			var rotationKeyframes = serializedComponent.rotationKeyframes;
			var rotationValue = Interpolator.Interpolate(KeyframeSampler.Sample(rotationKeyframes, time), time);
			if (globalTransforms) {
					component.position = positionValue;
					component.rotation = rotationValue;
			} else {
					component.localPosition = positionValue;
					component.localRotation = rotationValue;
			}
			var scaleKeyframes = serializedComponent.scaleKeyframes;
			var scaleValue = Interpolator.Interpolate(KeyframeSampler.Sample(scaleKeyframes, time), time);
			component.localScale = scaleValue;
		}
	}

	public class GameObjectReplayComponent : ReplayComponent<GameObject, SerializedGameObject> {

		public GameObjectReplayComponent(GameObject component, SerializedGameObject serializedComponent, float samplingInterval) : base(component, serializedComponent, samplingInterval) {
		}

		protected override void Record(float time) {
			// activeSelf is the object's own flag, regardless of whether its parents are active.
			var isActiveValue = component.activeSelf;
			var isActiveKeyframes = serializedComponent.isActiveKeyframes;
			if (!Keyframes.EndsWith(isActiveKeyframes, time, isActiveValue)) {
				isActiveKeyframes.Add(new BooleanKeyframe { 
						time = time, 
						value = isActiveValue,
					});
			}
			// The name is a single field overwritten on every sample, so the replay keeps the name
			// from the last sample.
			serializedComponent.name = component.name;
		}

		protected override void Play(float time) {
			component.name = serializedComponent.name;
			var isActiveKeyframes = serializedComponent.isActiveKeyframes;
			// Takes the left keyframe, so the flag switches at keyframe times with no blending.
			var isActiveValue = KeyframeSampler.Sample(isActiveKeyframes, time).left.value;
			// SetActive is called only when the state actually differs.
			if (component.activeSelf != isActiveValue) {
		            component.SetActive(isActiveValue);
			}
		}
	}

	public class RendererReplayComponent : ReplayComponent<Renderer, SerializedRenderer> {
		/// <summary>
		/// Shared by Record and Play on the same instance: the lightmap index and tiling offset are
		/// copied on the first call and never again.
		/// </summary>
		bool hasSetLightmap;

		public RendererReplayComponent(Renderer component, SerializedRenderer serializedComponent, float samplingInterval) : base(component, serializedComponent, samplingInterval) {
		}

		protected override void Record(float time) {
			var isEnabledValue = component.enabled;
			var isEnabledKeyframes = serializedComponent.isEnabledKeyframes;
			if (!Keyframes.EndsWith(isEnabledKeyframes, time, isEnabledValue)) {
				isEnabledKeyframes.Add(new BooleanKeyframe { 
						time = time, 
						value = isEnabledValue,
					});
			}
			if (!hasSetLightmap) {
				serializedComponent.lightmapIndex = component.lightmapIndex;
				serializedComponent.lightmapScaleOffset = component.lightmapTilingOffset;
				hasSetLightmap = true;
			}
		}

		protected override void Play(float time) {
			var isEnabledKeyframes = serializedComponent.isEnabledKeyframes;
			// The enabled flag is stepped to the left keyframe and written every frame.
			var isEnabledValue = KeyframeSampler.Sample(isEnabledKeyframes, time).left.value;
			component.enabled = isEnabledValue;
			if (!hasSetLightmap) {
				component.lightmapIndex = serializedComponent.lightmapIndex;
				component.lightmapTilingOffset = serializedComponent.lightmapScaleOffset;
				hasSetLightmap = true;
			}
		}
	}

	public class SkinnedMeshRendererReplayComponent : ReplayComponent<SkinnedMeshRenderer, SerializedSkinnedMeshRenderer> {

		float weightTolerance;

		public SkinnedMeshRendererReplayComponent(SkinnedMeshRenderer component, SerializedSkinnedMeshRenderer serializedComponent, GameObjectTrackPlayer.RecordingOptions recordingOptions) : base(component, serializedComponent, recordingOptions.samplingInterval) {
			this.weightTolerance = recordingOptions.skinnedMeshWeightTolerance;
		}

		protected override void Record(float time) {
			var blendShapes = serializedComponent.blendShapes;
			// blendShapes only grows to the mesh's blend shape count; entries are never removed.
			var blendShapeCount = component.sharedMesh.blendShapeCount;
			while (blendShapes.Count < blendShapeCount) {
				blendShapes.Add(new SerializedBlendShape());
			}
			for (int j = 0; j < blendShapeCount; ++j) {
				var weightValue = component.GetBlendShapeWeight(j);
				var weightKeyframes = serializedComponent.blendShapes[j].weightKeyframes;
				if (!Keyframes.EndsWith(weightKeyframes, time, weightValue, weightTolerance)) {
					// Weights are narrowed to Float16 together with the time.
					weightKeyframes.Add(new FloatKeyframe { 
							time = (Float16) time, 
							value = (Float16) weightValue,
						});
				}
			}
		}

		protected override void Play(float time) {
			// Taking the smaller count keeps indices within both the stored list and the current
			// mesh when the two differ.
			var maxBlendShapes = Mathf.Min(serializedComponent.blendShapes.Count, component.sharedMesh.blendShapeCount);
			for (int j = 0; j < maxBlendShapes; ++j) {
				var weightKeyframes = serializedComponent.blendShapes[j].weightKeyframes;
				// Weights are stepped to the left keyframe rather than interpolated.
				var weightValue = (float) KeyframeSampler.Sample(weightKeyframes, time).left.value;
				component.SetBlendShapeWeight(j, weightValue);
			}
		}
	}

	public class ActivateCameraBlurReplayComponent : ReplayComponent<ActivateCameraBlur, SerializedActivateCameraBlur> {

		public ActivateCameraBlurReplayComponent(ActivateCameraBlur component, SerializedActivateCameraBlur serializedComponent, float samplingInterval) : base(component, serializedComponent, samplingInterval) {
		}

		protected override void Record(float time) {
			var isBlurredValue = component.isBlurred;
			var isBlurredKeyframes = serializedComponent.isBlurredKeyframes;
			if (!Keyframes.EndsWith(isBlurredKeyframes, time, isBlurredValue)) {
				isBlurredKeyframes.Add(new BooleanKeyframe { 
						time = time, 
						value = isBlurredValue,
					});
			}
		}

		protected override void Play(float time) {
			var isBlurredKeyframes = serializedComponent.isBlurredKeyframes;
			// The stepped flag is handed to SetBlurredInReplay instead of being set directly.
			var isBlurredValue = KeyframeSampler.Sample(isBlurredKeyframes, time).left.value;
			component.SetBlurredInReplay(isBlurredValue);
		}
	}

	public class AudioSourceReplayComponent : ReplayComponent<AudioSource, SerializedAudioSource> {

		ReplayAudioClips replayAudioClips;
		/// <summary>
		/// Limits the missing-clip warning to one per instance.
		/// </summary>
		bool hasLoggedError;

		// internal playback state
		bool isStarted;
		/// <summary>
		/// Last playback time seen; it tells forward steps from backward jumps.
		/// </summary>
		float lastTime = float.NegativeInfinity;
		/// <summary>
		/// Read once from the first pitch keyframe and kept for the life of the instance.
		/// </summary>
		float startTime = float.NegativeInfinity;

		public AudioSourceReplayComponent(AudioSource component, SerializedAudioSource serializedComponent, float samplingInterval, ReplayAudioClips replayAudioClips) : base(component, serializedComponent, samplingInterval) {
			this.replayAudioClips = replayAudioClips;
		}

		protected override void Record(float time) {
			// Nothing is recorded while the source is disabled or has no clip, so keyframes begin
			// at the first sample where it has both.
			if (!component.enabled || component.clip == null)
				return;
			var audioItem = component.clip.name;
			// The clip name is the id that Play later looks up in replayAudioClips.
			serializedComponent.audioItem = audioItem;
			var volumeValue = component.volume;
			var pitchValue = component.pitch;
			var volumeKeyframes = serializedComponent.volumeKeyframes;
			var pitchKeyframes = serializedComponent.pitchKeyframes;
			// A tolerance of zero means any change in volume or pitch adds a keyframe.
			if (!Keyframes.EndsWith(volumeKeyframes, time, volumeValue, 0f)) {
				EnsureCorrectInterpolation(time, volumeKeyframes);
				volumeKeyframes.Add(new FloatKeyframe { 
						time = (Float16) time, 
						value = (Float16) volumeValue,
					});
			}
			if (!Keyframes.EndsWith(pitchKeyframes, time, pitchValue, 0f)) {
				EnsureCorrectInterpolation(time, pitchKeyframes);
				pitchKeyframes.Add(new FloatKeyframe { 
						time = (Float16) time, 
						value = (Float16) pitchValue,
					});
			}
			// Overwritten on each sample, so the last recorded loop flag wins.
			serializedComponent.isLooping = component.loop;
		}

		protected override void Play(float time) {
			try {
				component.playOnAwake = false;
				// first we need to get the start time and clip
				var pitchKeyframes = serializedComponent.pitchKeyframes;
				// The first pitch keyframe serves as the sound's start time; with no pitch
				// keyframes, Play does nothing.
				if (float.IsNegativeInfinity(startTime)) {
					if (pitchKeyframes.Count == 0)
						return;
					startTime = (float) pitchKeyframes[0].time;
				}

				// then we need to set the audio item and loop
				if (component.clip == null) {
					var audioClipIdPair = replayAudioClips.audioClipIds.FirstOrDefault(a => a.id == serializedComponent.audioItem);
					if (audioClipIdPair == null) {
						if (!hasLoggedError) {
							UnityEngine.Debug.LogWarning("Could not set AudioClip on replay playback " + serializedComponent.audioItem.Quoted());
							hasLoggedError = true;
						}
						return;
					}
					component.clip = audioClipIdPair.audioClip;
					component.loop = serializedComponent.isLooping;
				}
				if (component.clip == null)
					return; // e.g. hot-swapping before real assets are loaded

				// play audio!
				var visibleTime = Mathf.Min(component.clip.length, 1f);
				var shouldBeActive = time > startTime && (time <= startTime + visibleTime || serializedComponent.isLooping);
				// Moving forward starts the source at most once, then applies interpolated volume
				// and pitch on every step. An unchanged time does neither.
				if (time > lastTime) {
					if (shouldBeActive && !isStarted) {
						// Returning here also skips updating lastTime, so the next forward step
						// tries to start again.
						if (!component.gameObject.activeSelf)
							return;
						component.Play();
						isStarted = true;
					}
					var volumeValue = Interpolator.Interpolate(KeyframeSampler.Sample(serializedComponent.volumeKeyframes, time), time);
					var pitchValue = Interpolator.Interpolate(KeyframeSampler.Sample(serializedComponent.pitchKeyframes, time), time);
					component.volume = volumeValue;
					component.pitch = pitchValue;
				} else if (time < lastTime) { // time has been set by replayer... that's almost equivalent to the above ending, but we check for discontinuities
					// Stopping clears isStarted, so a later forward step inside the start window
					// plays the clip again from its beginning.
					StopAudio();
				}
				lastTime = time;
			} finally {
			}
		}

		public void StopAudio() {
			component.Stop();
			isStarted = false;
		}
	}

	public class ParticleSystemReplayComponent : ReplayComponent<ParticleSystem, SerializedParticleSystem> {

		/// <summary>
		/// Reused particle buffer shared by Record and Play; it is grown when too small and never
		/// shrunk.
		/// </summary>
		ParticleSystem.Particle[] particleCache;

		public ParticleSystemReplayComponent(ParticleSystem component, SerializedParticleSystem serializedComponent, float samplingInterval) : base(component, serializedComponent, samplingInterval) {
		}

		protected override void Record(float time) {
			// Sized to maxParticles so GetParticles can return every live particle.
			if (particleCache == null || particleCache.Length < component.maxParticles) {
				particleCache = new ParticleSystem.Particle[component.maxParticles];
			}
			var count = component.GetParticles(particleCache);
			var particlesKeyframes = serializedComponent.particlesKeyframes;
			// Frames with no particles add a keyframe only when the last recorded set had some, so
			// playback empties the system when its particles die.
			if (count == 0 && (particlesKeyframes.Count == 0 || particlesKeyframes[particlesKeyframes.Count - 1].value.Length == 0))
				return;
			// A non-empty set is appended on every sample, without comparing it against the
			// previous keyframe.
			var value = new SerializedParticle[count];
			for (int i = 0; i < count; ++i) {
				var particles = particleCache[i];
				value[i] = new SerializedParticle {
						position = particles.position,
						rotation = particles.rotation,
						size = particles.size,
						startLifetime = particles.startLifetime,
						lifetime = particles.lifetime,
						color = particles.color,
						axisOfRotation = particles.axisOfRotation,
						randomSeed = particles.randomSeed,
						velocity = particles.velocity,
						angularVelocity = particles.angularVelocity,
				};
			}
			particlesKeyframes.Add(new ParticlesKeyframe { 
					time = (Float16) time, 
					value = value,
				});
		}

		protected override void Play(float time) {
			var particlesKeyframes = serializedComponent.particlesKeyframes;
			if (particlesKeyframes.Count == 0) {
				return;
			}
			// Particle sets are stepped: the whole set from the left keyframe replaces the
			// system's particles.
			var particlesValue = KeyframeSampler.Sample(particlesKeyframes, time).left.value;
			// An empty set comes back from a saved replay as null.
			var count = particlesValue == null ? 0 : particlesValue.Length;
			if (particleCache == null || particleCache.Length < count) {
				particleCache = new ParticleSystem.Particle[count];
			}
			for (int i = 0; i < count; ++i) {
				var particle = particlesValue[i];
				particleCache[i] = new ParticleSystem.Particle {
						position = particle.position,
						rotation = particle.rotation,
						size = particle.size,
						startLifetime = particle.startLifetime,
						lifetime = particle.lifetime,
						color = particle.color,
						axisOfRotation = particle.axisOfRotation,
						randomSeed = particle.randomSeed,
						velocity = particle.velocity,
						angularVelocity = particle.angularVelocity,
				};
			}
			// Passing count keeps any older entries beyond it in the cache from being applied.
			component.SetParticles(particleCache, count);
		}
	}

	public class BridgeLinkColorReplayComponent : ReplayComponent<BridgeLinkColor, SerializedBridgeLinkColor> {

		public BridgeLinkColorReplayComponent(BridgeLinkColor component, SerializedBridgeLinkColor serializedComponent, float samplingInterval) : base(component, serializedComponent, samplingInterval) {
		}

		protected override void Record(float time) {
			// The batchable flag, track flag and link type are single fields overwritten each
			// sample, so Play passes the last recorded values alongside the interpolated color.
			serializedComponent.isBatchable = component.isBatchable;
			serializedComponent.isTrack = component.isTrack;
			var colorValue = component.color;
			var colorKeyframes = serializedComponent.colorKeyframes;
			// Called without a tolerance, unlike the transform and audio checks.
			if (!Keyframes.EndsWith(colorKeyframes, time, (SerializedColor) colorValue)) {
				EnsureCorrectInterpolation(time, colorKeyframes);
				colorKeyframes.Add(new ColorKeyframe { 
						time = (Float16) time, 
						value = colorValue,
					});
			}
			serializedComponent.bridgeLinkType = component.bridgeLinkType;
		}

		protected override void Play(float time) {
			var colorKeyframes = serializedComponent.colorKeyframes;
			var colorValue = Interpolator.Interpolate(KeyframeSampler.Sample(colorKeyframes, time), time);
			component.SetFromReplay(colorValue, serializedComponent.isBatchable, serializedComponent.isTrack, serializedComponent.bridgeLinkType);
		}
	}

	public class UiTextReplayComponent : ReplayComponent<UnityEngine.UI.Text, SerializedUiText> {

		public UiTextReplayComponent(UnityEngine.UI.Text component, SerializedUiText serializedComponent, float samplingInterval) : base(component, serializedComponent, samplingInterval) {
		}

		protected override void Record(float time) {
			var textValue = component.text;
			var textKeyframes = serializedComponent.textKeyframes;
			// Any difference from the last recorded text adds a keyframe.
			if (!Keyframes.EndsWith(textKeyframes, time, textValue)) {
				textKeyframes.Add(new StringKeyframe { 
						time = (Float16) time, 
						value = textValue,
					});
			}
		}

		protected override void Play(float time) {
			var textKeyframes = serializedComponent.textKeyframes;
			// Text is stepped to the left keyframe, so it changes only at keyframe times.
			var textValue = KeyframeSampler.Sample(textKeyframes, time).left.value;
			component.text = textValue;
		}
	}

}
