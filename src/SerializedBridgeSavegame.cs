using ProtoBuf;

/// <summary>
/// Metadata of a saved bridge; the payload is stored apart under the id.
/// </summary>
[ProtoContract]
public class SerializedBridgeSavegame
{
	[ProtoMember(1)]
	public string id;

	[ProtoMember(2)]
	public string name;

	/// <summary>
	/// UTC ticks.
	/// </summary>
	[ProtoMember(3)]
	public long lastWriteTimeTicks;
}
