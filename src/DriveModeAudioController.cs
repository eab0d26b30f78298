/*
 * Wraps AudioController so that sounds play only while the level state machine is in Drive, and
 * every call does nothing when no AudioController instance exists. Stop and IsPlaying skip the
 * state check, so sounds started in Drive can be stopped or queried in any state.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class DriveModeAudioController : InitializationBehaviour
{
    private LevelStateMachine levelStateMachine;
        
    protected override IEnumerable AwakeEx()
    {
        return WaitAll(
            base.AwakeEx(),
            GetService(out levelStateMachine));
    }
    
    public AudioObject Play(string audioId)
    {
        if (!SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
        {
            return null;
        }

        // Null until the service resolves in AwakeEx, so earlier calls return null instead of
        // playing.
        if (levelStateMachine != null && levelStateMachine.state == LevelState.Drive)
        {
            return AudioController.Play(audioId);
        }
        return null;
    }

    public AudioObject Play(string audioId, Transform parent)
    {
        if (!SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
        {
            return null;
        }

        if (levelStateMachine != null && levelStateMachine.state == LevelState.Drive)
        {
            return AudioController.Play(audioId, parent);
        }
        return null;
    }
    
    public void Stop(string audioId)
    {
        if (!SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
        {
            return;
        }

        AudioController.Stop(audioId);
    }

    public bool IsPlaying(string audioId)
    {
        return SingletonMonoBehaviour<AudioController>.DoesInstanceExist() && AudioController.IsPlaying(audioId);
    }
}
