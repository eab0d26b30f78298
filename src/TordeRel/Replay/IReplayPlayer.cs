using System;

namespace TordeRel.Replay
{
	/// <summary>
	/// Plays a replay: play, pause, stop and seek by time (in seconds, from 0 to duration).
	/// </summary>
	public interface IReplayPlayer
	{
		event Action PlaybackStarted;
		event Action Stopped;

		bool hasReplay { get; }
		float time { get; set; }
		float duration { get; }
		bool isPlaying { get; }
		bool isPaused { get; }
		bool isStopped { get; }

		void Play();
		void Pause();
		void Stop();
		void SetReplay(IReplay replay);
		IReplay GetReplay();
	}
}
