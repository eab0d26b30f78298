using System.Collections;
using TordeRel;
using TordeRel.VideoSharing;

/// <summary>
/// Records the level's drives as a video while the automatic video recording option is on: a
/// recording starts when a run starts (VideoRecordingPauser pauses and resumes it with the game)
/// and stops at the finish. The share button opens the sharing interface; both it and a completed
/// upload are tracked.
/// </summary>
public class VideoSharing : InitializationBehaviour
{
	private IVideoSharer videoSharer;
	private Options options;
	private DriveModeRun driveModeRun;
	private StuntsTracker stuntsTracker;
	private IBinding<Level> levelBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out videoSharer), GetService(out options), GetService(out driveModeRun),
			GetService(out stuntsTracker), GetService(out levelBinding));

		// Both go with the level, so nothing unsubscribes.
		driveModeRun.Started += StartRecording;
		videoSharer.UploadCompleted += OnUploadCompleted;
	}

	private void StartRecording()
	{
		if (options.isAutomaticVideoRecordingEnabled.value)
		{
			videoSharer.StartRecording();
		}
	}

	public void StopRecording()
	{
		videoSharer.StopRecording();
	}

	public void ShowSharingInterface()
	{
		stuntsTracker.TrackShareButtonClicked(levelBinding.Data);
		videoSharer.ShowSharingInterface();
	}

	private void OnUploadCompleted()
	{
		stuntsTracker.TrackVideoUploadCompleted(levelBinding.Data);
	}
}
