namespace TordeRel.Replay
{
	/// <summary>
	/// Records the registered recordables. Record starts a new recording when stopped and resumes a
	/// paused one; the recordables stay registered across recordings.
	/// </summary>
	public interface IReplayRecorder
	{
		bool isRecording { get; }
		bool isPaused { get; }
		bool hasReplay { get; }

		void Record();
		void Pause();
		void Stop();
		IReplay GetReplay();

		void AddRecordable(IReplayRecordable replayRecordable);
		void RemoveRecordable(IReplayRecordable replayRecordable);
	}
}
