/// <summary>
/// How a new link decides whether it becomes a track the vehicle drives on. Stored in saves, so
/// the order must not change.
/// </summary>
public enum BuildTrackMode
{
	/// <summary>Not a track (what a saved non-track link holds).</summary>
	None,
	/// <summary>A track.</summary>
	Track,
	/// <summary>Not a track (used when links are re-added after a joint move).</summary>
	Road,
	/// <summary>Never a track.</summary>
	BridgeOnly,
	/// <summary>A track when the track rules allow it, else a plain link.</summary>
	TrackOrBridge
}
