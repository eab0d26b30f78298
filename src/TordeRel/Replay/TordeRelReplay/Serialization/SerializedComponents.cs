/*
 * Each class here is held by one numbered member of GameObjectTrack. Every list starts out empty
 * rather than null, so recorders can append to it and GetLastKeys can read it without a null
 * check. Scalar fields keep their defaults when they are absent from the stored data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TordeRel.Replay.TordeRelReplay.Serialization
{
	// The recorded state of one component of an object: its keyframe tracks and the values that are
	// copied as they are.

	[ProtoContract]
	public class SerializedGameObject
	{
		[ProtoMember(1)] public List<BooleanKeyframe> isActiveKeyframes = new List<BooleanKeyframe>();
		[ProtoMember(2)] public string name;
	}

	[ProtoContract]
	public class SerializedTransform
	{
		[ProtoMember(1)] public List<StuntsPositionKeyframe> positionKeyframes = new List<StuntsPositionKeyframe>();
		[ProtoMember(2)] public List<QuaternionKeyframe> rotationKeyframes = new List<QuaternionKeyframe>();
		[ProtoMember(3)] public List<Vector3Keyframe> scaleKeyframes = new List<Vector3Keyframe>();
	}

	[ProtoContract]
	public class SerializedRenderer
	{
		[ProtoMember(1)] public List<BooleanKeyframe> isEnabledKeyframes = new List<BooleanKeyframe>();
		[ProtoMember(2)] public int lightmapIndex;
		/// <summary>
		/// SerializedVector4 is used because Unity's Vector4 has no protobuf contract; it converts
		/// implicitly in both directions.
		/// </summary>
		[ProtoMember(3)] public SerializedVector4 lightmapScaleOffset;
	}

	[ProtoContract]
	public class SerializedBlendShape
	{
		[ProtoMember(1)] public List<FloatKeyframe> weightKeyframes = new List<FloatKeyframe>();
	}

	[ProtoContract]
	public class SerializedSkinnedMeshRenderer
	{
		/// <summary>
		/// There is one entry per blend shape, each with its own weight keyframes, and
		/// GameObjectTrack.lastKey scans every entry.
		/// </summary>
		[ProtoMember(1)] public List<SerializedBlendShape> blendShapes = new List<SerializedBlendShape>();
	}

	[ProtoContract]
	public class SerializedParticleSystem
	{
		[ProtoMember(1)] public List<ParticlesKeyframe> particlesKeyframes = new List<ParticlesKeyframe>();
	}

	[ProtoContract]
	public class SerializedAudioSource
	{
		/// <summary>
		/// audioItem is a single string for the whole track, not keyed over time as volume and
		/// pitch are.
		/// </summary>
		[ProtoMember(1)] public string audioItem;
		[ProtoMember(2)] public List<FloatKeyframe> volumeKeyframes = new List<FloatKeyframe>();
		[ProtoMember(3)] public List<FloatKeyframe> pitchKeyframes = new List<FloatKeyframe>();
		[ProtoMember(4)] public bool isLooping;
	}

	[ProtoContract]
	public class SerializedBridgeLinkColor
	{
		[ProtoMember(1)] public bool isBatchable;
		[ProtoMember(2)] public bool isTrack;
		[ProtoMember(3)] public List<ColorKeyframe> colorKeyframes = new List<ColorKeyframe>();
		/// <summary>
		/// protobuf stores an enum as its numeric value, so renumbering BridgeLinkType members
		/// changes how saved tracks read back.
		/// </summary>
		[ProtoMember(4)] public BridgeLinkType bridgeLinkType;
	}

	[ProtoContract]
	public class SerializedUiText
	{
		[ProtoMember(1)] public List<StringKeyframe> textKeyframes = new List<StringKeyframe>();
	}

	[ProtoContract]
	public class SerializedVehicleCollisionEffectsMaterialColor
	{
		[ProtoMember(1)] public List<ColorKeyframe> colorKeyframes = new List<ColorKeyframe>();
	}

	[ProtoContract]
	public class SerializedActivateCameraBlur
	{
		[ProtoMember(1)] public List<BooleanKeyframe> isBlurredKeyframes = new List<BooleanKeyframe>();
	}
}
