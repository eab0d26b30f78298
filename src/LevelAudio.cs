/*
 * Plays level audio: one-shot sounds on level success and failure, and build or drive music when
 * the state machine enters Build or Drive. It reacts to service-change notifications rather than
 * to transitions, so it remembers the previous state in order to start music only on entering a
 * state, not on every notification.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class LevelAudio : InitializationBehaviour
{
    private LevelStateMachine levelStateMachine;
    private Scoring scoring;
    private MusicSelection musicSelection;
    
    private AudioObject driveMusic;
    private AudioObject buildMusic;
    private string driveMusicId;
    private string buildMusicId;
    private LevelState previousLevelState;
    
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), 
        this.GetService<LevelStateMachine>(out levelStateMachine), 
        this.GetService<Scoring>(out scoring), 
        this.GetService<MusicSelection>(out musicSelection));

        scoring.LevelSuccessfullyFinished += OnLevelSuccess;
        scoring.LevelFailed += OnLevelFailed;

        // The music selection is advanced once at awake; the drive and build ids read here stay
        // fixed for the rest of the level.
        musicSelection.SwitchToNextMusicTrack();
        driveMusicId = musicSelection.currentDriveMusic;
        buildMusicId = musicSelection.currentBuildMusic;
        
        // Starting from StartBuild means the first notification that reports Build or Drive starts
        // its music.
        previousLevelState = LevelState.StartBuild;
    }

    private void OnLevelFailed()
    {
        AudioController.Play("LevelFail");
    }

    private void OnLevelSuccess()
    {
        AudioController.Play("LevelSuccess");
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if(HasChanged(levelStateMachine))
        {
            if(levelStateMachine.state == LevelState.Drive && previousLevelState != LevelState.Drive)
            {
                driveMusic = AudioController.PlayMusic(driveMusicId);

                musicSelection.lastPlayedMusic = driveMusicId;

                if(driveMusic != null && driveMusic.subItem != null)
                {
                    // Each start of the track begins at a random position in it.
                    driveMusic.subItem.RandomStartPosition = true;
                }
            }

            if(levelStateMachine.state == LevelState.Build && previousLevelState != LevelState.Build)
            {
                buildMusic = AudioController.PlayMusic(buildMusicId);

                musicSelection.lastPlayedMusic = buildMusicId;

                if(buildMusic != null && buildMusic.subItem != null)
                {
                    buildMusic.subItem.RandomStartPosition = true;
                }
            }

            previousLevelState = levelStateMachine.state;
        }
    }
}
