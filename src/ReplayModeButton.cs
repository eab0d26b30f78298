using System.Collections;
using TordeRel;

/// <summary>
/// Switches the level state machine into replay when clicked. Drive and Build both go to Replay,
/// LevelFinish goes to LevelFinishReplay, and any other state is left unchanged.
/// </summary>
public class ReplayModeButton : Button {

    private LevelStateMachine ingame;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
            GetService(out ingame)
		);
	}

    protected override void OnClicked () {
        if(ingame.state == LevelState.Drive) {
            ingame.state = LevelState.Replay;
        } else if (ingame.state == LevelState.Build) {
            ingame.state = LevelState.Replay;
        } else if (ingame.state == LevelState.LevelFinish) {
            ingame.state = LevelState.LevelFinishReplay;
        }
    }
}
