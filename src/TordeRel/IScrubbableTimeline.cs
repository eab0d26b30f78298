using System;

namespace TordeRel
{
	/// <summary>
	/// A timeline the player can drag; Changed reports the user's edits as a time from 0 to 1.
	/// </summary>
	public interface IScrubbableTimeline
	{
		event Action<float> Changed;
		float normalizedTime { get; set; }
	}
}
