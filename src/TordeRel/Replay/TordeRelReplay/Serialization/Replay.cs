using System.Collections.Generic;
using ProtoBuf;

namespace TordeRel.Replay.TordeRelReplay.Serialization
{
	/// <summary>
	/// The stored form of a replay: its tracks and the interval they were sampled at.
	/// </summary>
	[ProtoContract]
	public class Replay
	{
		[ProtoMember(1, AsReference = true)] public List<GameObjectTrack> gameObjectTracks = new List<GameObjectTrack>();
		[ProtoMember(2)] public float recordingInterval;

		public Replay()
		{
		}

		public Replay(List<GameObjectTrack> gameObjectTracks, float recordingInterval)
		{
			this.gameObjectTracks = gameObjectTracks;
			this.recordingInterval = recordingInterval;
		}
	}

	/// <summary>
	/// Written before a stored replay, so its format can be told apart later.
	/// </summary>
	[ProtoContract]
	public class ReplayHeader
	{
		[ProtoMember(1)] public int version = 1;
	}
}
