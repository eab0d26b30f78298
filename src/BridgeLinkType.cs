/// <summary>
/// The kind of a bridge link: a building material, a part of a drawbridge, or a link joining parts.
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
