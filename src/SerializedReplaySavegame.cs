using ProtoBuf;

/// <summary>
/// Metadata of a saved replay with the result of its run; the payload is stored apart under the id.
/// </summary>
[ProtoContract]
public class SerializedReplaySavegame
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

	[ProtoMember(4)]
	public int score;

	[ProtoMember(5)]
	public ScoringResult scoringResult;
}
