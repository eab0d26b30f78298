using ProtoBuf;
using UnityEngine;

namespace ProtoBuf.UnityDataTypes
{
	/// <summary>
	/// A plane position that protobuf can store; converts to and from Vector2.
	/// </summary>
	[ProtoContract]
	public struct float2
	{
		[ProtoMember(1)]
		public float x;

		[ProtoMember(2)]
		public float y;

		public float2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static explicit operator float2(Vector2 v)
		{
			return new float2(v.x, v.y);
		}

		public static implicit operator Vector2(float2 f)
		{
			return new Vector2(f.x, f.y);
		}
	}
}
