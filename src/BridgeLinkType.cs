/// <summary>
/// The kind of a bridge link: a building material, an arched piece (its arch left, right or up and down), or a link joining parts.
/// </summary>
public enum BridgeLinkType
{
	Invalid,
	Wood,
	Steel,
	Cable,
	BridgeLeft,
	BridgeRight,
	BridgeUpDown,
	Linking
}
