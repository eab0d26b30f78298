using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// Length-prefixed protobuf reading and writing of the game's contract types (bridges, replays),
/// through the shared runtime type model.
/// </summary>
public class BridgeConstructorSerializer
{
	private static readonly RuntimeTypeModel model = RuntimeTypeModel.Default;

	public void SerializeWithLengthPrefix(Stream destination, object value, Type type, PrefixStyle style, int fieldNumber)
	{
		model.SerializeWithLengthPrefix(destination, value, type, style, fieldNumber);
	}

	public object DeserializeWithLengthPrefix(Stream source, object value, Type type, PrefixStyle style, int fieldNumber)
	{
		return model.DeserializeWithLengthPrefix(source, value, type, style, fieldNumber);
	}
}
