using UnityEngine;

namespace TordeRel.Replay
{
	/// <summary>
	/// An object that the recorder samples, with its children, while recording.
	/// </summary>
	public interface IReplayRecordable
	{
		GameObject gameObjectToRecord { get; }
	}
}
