/*
 * Writes and reads the profile with a fixed 32-bit length prefix, which must match on both sides.
 * Failures are logged and reported through the return value, not thrown.
 */
using System;
using System.IO;
using ProtoBuf;
using TordeRel;
using UnityEngine;

/// <summary>
/// Turns the profile data into bytes and back: one protobuf message with a fixed 32-bit length
/// prefix.
/// </summary>
public class ProfileSerializer : InitializationBehaviour
{
	public bool Serialize(SerializedProfile profile, out byte[] bytes)
	{
		bytes = null;
		try
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				Serializer.SerializeWithLengthPrefix(memoryStream, profile, PrefixStyle.Fixed32);
				bytes = memoryStream.ToArray();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Exception during profile serialization: " + e);
		}
		return bytes != null;
	}

	public bool Deserialize(byte[] bytes, out SerializedProfile profile)
	{
		profile = null;
		try
		{
			// Null bytes make the stream constructor throw; the exception is caught, and the
			// method returns false.
			using (MemoryStream memoryStream = new MemoryStream(bytes, false))
			{
				profile = Serializer.DeserializeWithLengthPrefix<SerializedProfile>(memoryStream, PrefixStyle.Fixed32);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Exception during profile deserialization: " + e);
		}
		return profile != null;
	}
}
