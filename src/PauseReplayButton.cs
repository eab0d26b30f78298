/*
 * Button that pauses the IReplayPlayer service when clicked; it keeps no other state.
 */
using System.Collections;
using TordeRel.Replay;
using TordeRel;

public class PauseReplayButton : Button
{
    private IReplayPlayer replayPlayer;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
            GetService(out replayPlayer)
		);
	}

    protected override void OnClicked ()
    {
        replayPlayer.Pause();
    }
}
