namespace TordeRel.GamersNetwork
{
	/// <summary>
	/// Reports scores to the gamers network's leaderboards. Its statics are safe to call when no
	/// GamersNetwork exists: then nothing is reported.
	/// </summary>
	public class GamersNetwork : SingletonMonoBehaviour<GamersNetwork>
	{
		public static void ReportLeaderboardScore(string leaderboardId, long score)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			UnityEngine.Debug.Log("Leaderboard " + leaderboardId + " score reported: " + score);
		}
	}
}
