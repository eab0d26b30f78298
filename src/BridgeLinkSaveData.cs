using ProtoBuf;
using ProtoBuf.UnityDataTypes;

/// <summary>
/// One stored link: its material, its two plane positions and whether it is a track.
/// </summary>
[ProtoContract]
public class BridgeLinkSaveData
{
	[ProtoMember(1)]
	public BridgeLinkType linkType;

	[ProtoMember(2)]
	public float2 posFrom;

	[ProtoMember(3)]
	public float2 posTo;

	[ProtoMember(4)]
	public BuildTrackMode isTrack;
}
