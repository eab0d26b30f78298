/*
 * Pauses and resumes video recording along with the shared pause state, once the pauser, video
 * sharer and layer manager services are all obtained. While the level-finish window layer is set,
 * pause changes are ignored.
 */
using TordeRel;
using TordeRel.VideoSharing;
using System.Collections;


public class VideoRecordingPauser : InitializationBehaviour
{
    private Pauser pauser;
    private LayerManager layerManager;
    private IVideoSharer videoSharer;


    protected override IEnumerable AwakeEx()
    {
        return WaitAll(
            base.AwakeEx(),
            GetService(out pauser),
            GetService(out videoSharer),
            GetService(out layerManager)
        );
    }


    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        
        if (HasChanged(pauser))
        {
            if (layerManager.IsSet("Screens", "LevelFinishWindow"))
            {
                return;
            }

            if (pauser.isPaused && videoSharer.isRecording)
            {
                videoSharer.PauseRecording();
            }
            else if (!pauser.isPaused && videoSharer.isPaused)
            {
                // Resuming goes through StartRecording, and only when the sharer reports a paused
                // recording.
                videoSharer.StartRecording();
            }
        }
    }
}
