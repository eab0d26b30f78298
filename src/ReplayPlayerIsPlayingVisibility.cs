/*
 * Shows its object only while the replay player reports isPlaying, checking every frame in Update.
 */
using System.Collections;
using TordeRel.Replay;
using TordeRel;

public class ReplayPlayerIsPlayingVisibility : Visibility
{
    private IReplayPlayer replayPlayer;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
            GetService(out replayPlayer)
		);
	}

    void Update() {
        SetVisible(replayPlayer.isPlaying);
    }
}
