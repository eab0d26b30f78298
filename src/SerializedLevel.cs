using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Saved progress of one level, matched to its configuration by package and level id, with the
/// metadata of its savegames.
/// </summary>
[ProtoContract]
public class SerializedLevel
{
	[ProtoMember(1)]
	public string package;

	[ProtoMember(2)]
	public string level;

	[ProtoMember(3)]
	public bool isPassed;

	[ProtoMember(4)]
	public int score;

	[ProtoMember(5)]
	public int collectedUnlockItems;

	/// <summary>
	/// Null until the level has been autosaved.
	/// </summary>
	[ProtoMember(6)]
	public SerializedBridgeSavegame autosaveSerializedBridgeSavegame;

	[ProtoMember(7)]
	public List<SerializedBridgeSavegame> serializedBridgeSavegames = new List<SerializedBridgeSavegame>();

	[ProtoMember(8)]
	public List<SerializedReplaySavegame> serializedReplaySavegames = new List<SerializedReplaySavegame>();
}
