using TordeRel.Replay;

public class ReplayTimeText : UIText<IReplayPlayer>
{
    /// <summary>
    /// Shows whole minutes and seconds; e.g. 125.7 becomes "2:05".
    /// </summary>
    protected override string GetText(IReplayPlayer replayPlayer)
    {
		int minutes = (int)replayPlayer.time / 60;
		int seconds = (int)replayPlayer.time % 60;
		return minutes + ":" + seconds.ToString("00");
	}
}
