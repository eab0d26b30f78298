using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Everything the profile persists, as one protobuf message.
/// </summary>
[ProtoContract]
public class SerializedProfile
{
	[ProtoMember(1)]
	public int coins;

	[ProtoMember(2)]
	public int coinsPurchased;

	[ProtoMember(3)]
	public int coinPackagesPurchased;

	[ProtoMember(4)]
	public int offerwallReceivedCount;

	[ProtoMember(5)]
	public int totalOfferwallCoins;

	[ProtoMember(6)]
	public bool isFreeVersionWithPremiumUpgrade;

	/// <summary>
	/// Tutorial context label (the level scene name) to finished.
	/// </summary>
	[ProtoMember(7)]
	public Dictionary<string, bool> tutorialStates = new Dictionary<string, bool>();

	[ProtoMember(8)]
	public List<SerializedLevelPackage> serializedLevelPackages = new List<SerializedLevelPackage>();

	[ProtoMember(9)]
	public List<SerializedLevel> serializedLevels = new List<SerializedLevel>();

	[ProtoMember(10)]
	public Statistics statistics = new Statistics();
}
