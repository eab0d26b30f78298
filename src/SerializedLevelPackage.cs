using ProtoBuf;

/// <summary>
/// Saved progress of one level package, matched to its configuration by id.
/// </summary>
[ProtoContract]
public class SerializedLevelPackage
{
	[ProtoMember(1)]
	public string package;

	[ProtoMember(2)]
	public bool isUnlocked;
}
