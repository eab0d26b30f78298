using System;

namespace TordeRel.GamersNetwork
{
	/// <summary>
	/// One gamers network back end, such as a platform's game service.
	/// </summary>
	public interface IGamersNetworkImplementation
	{
		bool isPlayerAuthenticated { get; }

		/// <summary>Signs the player in and then calls back with whether that worked.</summary>
		void Authenticate(Action<bool> onAuthenticated);
		void Logout();
		void ReportAchievement(string achievementId, double percentCompleted);
		void ReportLeaderboardScore(string leaderboardId, long score);
		void ShowAchievements();
		void ShowLeaderboard(string leaderboardId);
	}
}
