/// <summary>
/// Which way a grounded joint lets a track (road) leave it. Set on joints in the scenes, so the
/// order must not change.
/// </summary>
public enum TrackBuildType
{
	None,
	Left,
	Right,
	Continue,
	Invalid
}
