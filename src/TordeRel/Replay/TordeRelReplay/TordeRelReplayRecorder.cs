using System.Collections;
using System.Collections.Generic;

namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// Exposes RecorderSampler through IReplayRecorder and keeps the registered recordables, which
	/// stay registered from one recording to the next.
	/// </summary>
	public class TordeRelReplayRecorder : InitializationBehaviour, IReplayRecorder
	{
		RecorderSampler recorderSampler;
		readonly List<IReplayRecordable> replayRecordables = new List<IReplayRecordable>();

		public bool isRecording
		{
			get { return recorderSampler.isRecording; }
		}

		public bool isPaused
		{
			get { return recorderSampler.isPaused; }
		}

		public bool hasReplay
		{
			get { return recorderSampler.hasReplay; }
		}

		protected override IEnumerable AwakeEx()
		{
			recorderSampler = GetComponent<RecorderSampler>();
			return base.AwakeEx();
		}

		/// <summary>
		/// Resumes a paused recording; otherwise starts a new one.
		/// </summary>
		public void Record()
		{
			if (recorderSampler.isPaused)
			{
				recorderSampler.ContinueRecording();
			}
			else
			{
				recorderSampler.Record(replayRecordables);
			}
			SetChanged();
		}

		public void Pause()
		{
			recorderSampler.Pause();
			SetChanged();
		}

		public void Stop()
		{
			recorderSampler.Stop();
			SetChanged();
		}

		public IReplay GetReplay()
		{
			return recorderSampler.GetReplay();
		}

		/// <summary>
		/// A recordable added during a recording joins it at once.
		/// </summary>
		public void AddRecordable(IReplayRecordable replayRecordable)
		{
			if (replayRecordables.Contains(replayRecordable))
				return;
			replayRecordables.Add(replayRecordable);
			if (recorderSampler.isRecording || recorderSampler.isPaused)
			{
				recorderSampler.RecursivelyAddGameObjectTracks(replayRecordable, true);
			}
		}

		/// <summary>
		/// The recording goes on sampling the object, so it records it turning inactive.
		/// </summary>
		public void RemoveRecordable(IReplayRecordable replayRecordable)
		{
			replayRecordables.Remove(replayRecordable);
		}
	}
}
