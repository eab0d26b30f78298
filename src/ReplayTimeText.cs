using TordeRel.Replay;

public class ReplayTimeText : UIText<IReplayPlayer>
{
    /// <summary>
    /// Shows whole minutes and seconds; e.g. 125.7 becomes "2:05". The variable names say seconds
    /// and ms, but the values are minutes and seconds.
    /// </summary>
    protected override string GetText(IReplayPlayer replayPlayer)
    {
		int seconds = (int)replayPlayer.time / 60;
		int miliseconds = (int)replayPlayer.time % 60;
		return seconds + ":" + miliseconds.ToString("00");
	}
}
