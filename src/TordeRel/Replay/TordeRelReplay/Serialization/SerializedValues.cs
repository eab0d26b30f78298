/*
 * Each struct copies the components one to one into numbered float fields, so converting a Unity
 * value to its serialized form and back gives the same floats. SerializedParticle combines these
 * types to hold one particle's state.
 */
using ProtoBuf;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay.Serialization
{
	// Unity values that protobuf can store; each converts to and from its Unity type.

	[ProtoContract]
	public struct SerializedVector3
	{
		[ProtoMember(1)] public float x;
		[ProtoMember(2)] public float y;
		[ProtoMember(3)] public float z;

		public static implicit operator SerializedVector3(Vector3 v)
		{
			return new SerializedVector3 { x = v.x, y = v.y, z = v.z };
		}

		public static implicit operator Vector3(SerializedVector3 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}
	}

	[ProtoContract]
	public struct SerializedVector4
	{
		[ProtoMember(1)] public float x;
		[ProtoMember(2)] public float y;
		[ProtoMember(3)] public float z;
		[ProtoMember(4)] public float w;

		public static implicit operator SerializedVector4(Vector4 v)
		{
			return new SerializedVector4 { x = v.x, y = v.y, z = v.z, w = v.w };
		}

		public static implicit operator Vector4(SerializedVector4 v)
		{
			return new Vector4(v.x, v.y, v.z, v.w);
		}
	}

	[ProtoContract]
	public struct SerializedQuaternion
	{
		[ProtoMember(1)] public float x;
		[ProtoMember(2)] public float y;
		[ProtoMember(3)] public float z;
		[ProtoMember(4)] public float w;

		public static implicit operator SerializedQuaternion(Quaternion q)
		{
			return new SerializedQuaternion { x = q.x, y = q.y, z = q.z, w = q.w };
		}

		/// <summary>
		/// The four components are used as stored, without normalizing, so a quaternion comes back
		/// exactly as it was recorded.
		/// </summary>
		public static implicit operator Quaternion(SerializedQuaternion q)
		{
			return new Quaternion(q.x, q.y, q.z, q.w);
		}
	}

	[ProtoContract]
	public struct SerializedColor
	{
		[ProtoMember(1)] public float r;
		[ProtoMember(2)] public float g;
		[ProtoMember(3)] public float b;
		[ProtoMember(4)] public float a;

		public static implicit operator SerializedColor(Color c)
		{
			return new SerializedColor { r = c.r, g = c.g, b = c.b, a = c.a };
		}

		public static implicit operator Color(SerializedColor c)
		{
			return new Color(c.r, c.g, c.b, c.a);
		}

		/// <summary>
		/// Color32 goes through Color, which maps each byte channel to the range 0 to 1: 255
		/// becomes 1.0 and 51 becomes 0.2.
		/// </summary>
		public static implicit operator SerializedColor(Color32 c)
		{
			return (Color)c;
		}

		/// <summary>
		/// Going back to Color32 uses Unity's Color-to-Color32 conversion, which turns each 0 to 1
		/// channel into a byte, so a float that is not a multiple of 1/255 does not come back
		/// exactly.
		/// </summary>
		public static implicit operator Color32(SerializedColor c)
		{
			return (Color)c;
		}
	}

	[ProtoContract]
	public struct SerializedParticle
	{
		/// <summary>
		/// Position, velocity and axis of rotation reuse SerializedVector3 and color reuses
		/// SerializedColor, so each is nested as its own protobuf message.
		/// </summary>
		[ProtoMember(1)] public SerializedVector3 position;
		[ProtoMember(2)] public float rotation;
		[ProtoMember(3)] public float size;
		[ProtoMember(4)] public float startLifetime;
		[ProtoMember(5)] public float lifetime;
		[ProtoMember(6)] public SerializedColor color;
		[ProtoMember(7)] public SerializedVector3 axisOfRotation;
		[ProtoMember(8)] public uint randomSeed;
		[ProtoMember(9)] public SerializedVector3 velocity;
		[ProtoMember(10)] public float angularVelocity;
	}
}
