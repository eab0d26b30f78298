/*
 * Destroys its game object when the level state machine makes any of four transitions: Drive to
 * Drive, Drive to Replay, Drive to Build, or LevelFinish to LevelFinishReplay. The actions are
 * added only after the state machine service resolves, and OnDestroyEx removes them so the machine
 * stops holding the callback.
 */
using System.Collections;
using TordeRel;

/// <summary>
/// A destructible effect like <see cref="PickParticleEffect"/> which destroys after when
/// leaving a given <see cref="LevelState"/>.
/// </summary>
public class DestroyEffect : InitializationBehaviour
{
    private LevelStateMachine levelStateMachine;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelStateMachine));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, SelfDestruct));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Replay, SelfDestruct));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.LevelFinishReplay, SelfDestruct));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, SelfDestruct));
    }

    protected override void OnDestroyEx()
    {
        // Still null if destroyed before the service resolved, in which case nothing was
        // registered.
        if (levelStateMachine != null)
        {
            levelStateMachine.Remove(SelfDestruct);
        }

        base.OnDestroyEx();
    }

    private void SelfDestruct()
    {
        GameObjectHelper.Destroy(gameObject);
    }
}
