using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A stored bridge: the list of its links.
/// </summary>
[ProtoContract]
public class BridgeSaveData
{
	[ProtoMember(1)]
	public List<BridgeLinkSaveData> links = new List<BridgeLinkSaveData>();
}
