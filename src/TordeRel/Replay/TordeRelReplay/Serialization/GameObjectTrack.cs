/*
 * Stores one recorded object for protobuf. Identity fields tie it to a prefab or to its root
 * track, and one block per supported component holds that component's keyframes. hasKeyframes and
 * lastKey both come from GetLastKeys, which gathers the last time of every keyframe list,
 * including one list per blend shape.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace TordeRel.Replay.TordeRelReplay.Serialization
{
	/// <summary>
	/// The recording of one object: a root track names the prefab its instance is made from, a child
	/// track points to its root track. Each component present on the object fills its part.
	/// </summary>
	[ProtoContract]
	public class GameObjectTrack
	{
		[ProtoMember(1)] public string prefabId;
		[ProtoMember(2)] public InstanceType instanceType;
		/// <summary>
		/// AsReference makes protobuf-net write the root track once and have every child track
		/// point to that same instance when read back, rather than storing a copy per child.
		/// </summary>
		[ProtoMember(3, AsReference = true)] public GameObjectTrack rootTrack;
		[ProtoMember(4)] public bool globalTransforms;

		/// <summary>
		/// Each component block is created along with the track, so recorders and GetLastKeys can
		/// use it without null checks. The ProtoMember numbers are what is written, so renumbering
		/// one would stop earlier saved data from reading into this field.
		/// </summary>
		[ProtoMember(10)] public SerializedGameObject gameObject = new SerializedGameObject();
		[ProtoMember(11)] public SerializedTransform transform = new SerializedTransform();
		[ProtoMember(12)] public SerializedRenderer renderer = new SerializedRenderer();
		[ProtoMember(13)] public SerializedUiText uiText = new SerializedUiText();
		[ProtoMember(14)] public SerializedSkinnedMeshRenderer skinnedMeshRenderer = new SerializedSkinnedMeshRenderer();
		[ProtoMember(15)] public SerializedParticleSystem particleSystem = new SerializedParticleSystem();
		[ProtoMember(16)] public SerializedBridgeLinkColor bridgeLinkColor = new SerializedBridgeLinkColor();
		[ProtoMember(17)] public SerializedVehicleCollisionEffectsMaterialColor vehicleCollisionEffectsMaterialColor = new SerializedVehicleCollisionEffectsMaterialColor();
		[ProtoMember(18)] public SerializedActivateCameraBlur activateCameraBlur = new SerializedActivateCameraBlur();
		[ProtoMember(19)] public SerializedAudioSource audioSource = new SerializedAudioSource();

		/// <summary>
		/// Used by the serializer when reading a track back.
		/// </summary>
		public GameObjectTrack()
		{
		}

		public GameObjectTrack(string prefabId, InstanceType instanceType)
		{
			this.prefabId = prefabId;
			this.instanceType = instanceType;
		}

		/// <summary>
		/// A child track leaves prefabId null and instanceType at its default; it is described
		/// through rootTrack instead.
		/// </summary>
		public GameObjectTrack(GameObjectTrack rootTrack)
		{
			this.rootTrack = rootTrack;
		}

		public bool hasKeyframes
		{
			get { return GetLastKeys().Any(); }
		}

		/// <summary>
		/// The latest last keyframe time of all keyframe lists; throws when there is none.
		/// </summary>
		public float lastKey
		{
			// Max throws InvalidOperationException when no list has a keyframe, so check
			// hasKeyframes first. Example: position keyframes ending at 3.5 and isActive keyframes
			// ending at 4.0 give 4.0.
			get { return GetLastKeys().Max(); }
		}

		/// <summary>
		/// Takes only the last element of each list, so the result is each list's latest time only
		/// when its keyframes are in ascending time order.
		/// </summary>
		IEnumerable<float> GetLastKeys()
		{
			var times = new List<float>();
			AddLast(times, gameObject.isActiveKeyframes.Select(k => (float)k.time));
			AddLast(times, transform.positionKeyframes.Select(k => (float)k.time));
			AddLast(times, transform.rotationKeyframes.Select(k => (float)k.time));
			AddLast(times, transform.scaleKeyframes.Select(k => (float)k.time));
			AddLast(times, renderer.isEnabledKeyframes.Select(k => (float)k.time));
			AddLast(times, uiText.textKeyframes.Select(k => (float)k.time));
			foreach (var blendShape in skinnedMeshRenderer.blendShapes)
			{
				AddLast(times, blendShape.weightKeyframes.Select(k => (float)k.time));
			}
			AddLast(times, particleSystem.particlesKeyframes.Select(k => (float)k.time));
			AddLast(times, bridgeLinkColor.colorKeyframes.Select(k => (float)k.time));
			AddLast(times, vehicleCollisionEffectsMaterialColor.colorKeyframes.Select(k => (float)k.time));
			AddLast(times, activateCameraBlur.isBlurredKeyframes.Select(k => (float)k.time));
			AddLast(times, audioSource.volumeKeyframes.Select(k => (float)k.time));
			AddLast(times, audioSource.pitchKeyframes.Select(k => (float)k.time));
			return times;
		}

		/// <summary>
		/// An empty list adds nothing, so hasKeyframes is false only when every list is empty.
		/// </summary>
		static void AddLast(List<float> times, IEnumerable<float> keyframeTimes)
		{
			if (keyframeTimes.Any())
			{
				times.Add(keyframeTimes.Last());
			}
		}
	}
}
