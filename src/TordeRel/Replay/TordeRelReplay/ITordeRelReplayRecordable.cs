namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// How the player makes the instance of a recorded object.
	/// </summary>
	public enum InstanceType
	{
		/// <summary>A copy of the prefab that ReplayPrefabs lists under the track's prefab id.</summary>
		Prefab
	}

	/// <summary>
	/// A recordable that also tells which prefab plays it back and whether its transforms are
	/// recorded in world space.
	/// </summary>
	public interface ITordeRelReplayRecordable : IReplayRecordable
	{
		string prefabId { get; set; }
		InstanceType instanceType { get; }
		bool globalTransforms { get; }
	}
}
