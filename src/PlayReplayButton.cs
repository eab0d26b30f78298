/*
 * Button that starts replay playback when clicked.
 */
using System.Collections;
using TordeRel.Replay;
using TordeRel;

public class PlayReplayButton : Button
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
        // Only when time equals duration exactly is the player stopped before Play is called; at
        // any earlier time Play is called directly.
        if(replayPlayer.time == replayPlayer.duration) {
            replayPlayer.Stop();
        }
        replayPlayer.Play();
    }
}
