using System;
using System.Collections.Generic;

namespace TordeRel.VideoSharing
{
	/// <summary>
	/// Records the game as a video and lets the player share the recording.
	/// </summary>
	public interface IVideoSharer : IDependencyObject
	{
		event Action<bool> RecordingEnabled;
		event Action RecordingStarted;
		event Action RecordingStopped;
		event Action UploadCompleted;

		bool isRecordingEnabled { get; }
		bool isSupportedPlatform { get; }
		bool hasRecording { get; }
		bool isRecording { get; }
		bool isPaused { get; }
		bool isStopped { get; }

		/// <summary>Starts a recording, or resumes a paused one.</summary>
		void StartRecording();
		void PauseRecording();
		void StopRecording();
		void ShowSharingInterface();
		void SetMetadata(Dictionary<string, object> data);
	}
}
