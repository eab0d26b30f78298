using ProtoBuf;
using ProtoBuf.UnityDataTypes;

namespace TordeRel.Replay.TordeRelReplay.Serialization
{
	// The keyframes of the tracks: a time and a value each. They are structs, so a copy can be
	// changed and added again without changing the keyframe it came from.

	[ProtoContract]
	public struct BooleanKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public bool value;
	}

	[ProtoContract]
	public struct FloatKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public Float16 value;
	}

	[ProtoContract]
	public struct Vector3Keyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public SerializedVector3 value;
	}

	[ProtoContract]
	public struct QuaternionKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public SerializedQuaternion value;
	}

	[ProtoContract]
	public struct ColorKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public SerializedColor value;
	}

	[ProtoContract]
	public struct StringKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public string value;
	}

	[ProtoContract]
	public struct ParticlesKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public SerializedParticle[] value;
	}

	/// <summary>
	/// A position whose x stays a full float, for precision along the level, while y and z are
	/// halves.
	/// </summary>
	[ProtoContract]
	public struct StuntsPositionKeyframe
	{
		[ProtoMember(1)] public Float16 time;
		[ProtoMember(2)] public float x;
		[ProtoMember(3)] public Float16 y;
		[ProtoMember(4)] public Float16 z;
	}
}
