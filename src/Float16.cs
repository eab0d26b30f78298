using System;
using ProtoBuf;

namespace ProtoBuf.UnityDataTypes
{
	/// <summary>
	/// A half-precision float that protobuf can store in two bytes; converts to and from float.
	/// </summary>
	[ProtoContract]
	public struct Float16
	{
		[ProtoMember(1)]
		public ushort bits;

		public static implicit operator Float16(float f)
		{
			return new Float16 { bits = BitConverter.HalfToUInt16Bits((Half)f) };
		}

		public static implicit operator float(Float16 f)
		{
			return (float)BitConverter.UInt16BitsToHalf(f.bits);
		}
	}
}
