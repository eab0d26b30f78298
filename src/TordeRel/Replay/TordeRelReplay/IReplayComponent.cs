namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// Records one component into its track at a time, and poses it from the track at a time.
	/// </summary>
	public interface IReplayComponent
	{
		void Record(float time);
		void Play(float time);
	}
}
