using System;
using System.Collections.Generic;
using TordeRel.GamersNetwork;
using UnityEngine;

/// <summary>
/// A gamers network without a server: a local player signs in at once, the achievements and best scores are
/// kept in memory, and showing a view names it in the log and in shownView.
/// </summary>
public class GamersNetworkImplementation_Debug : MonoBehaviour, IGamersNetworkImplementation
{
	public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
	public readonly Dictionary<string, long> leaderboardScores = new Dictionary<string, long>();

	public bool isPlayerAuthenticated { get; private set; }
	public string shownView { get; private set; }

	public void Authenticate(Action<bool> onAuthenticated)
	{
		isPlayerAuthenticated = true;
		Debug.Log(GetType().Name + ": player signed in");
		onAuthenticated(true);
	}

	public void Logout()
	{
		isPlayerAuthenticated = false;
		shownView = null;
	}

	public void ReportAchievement(string achievementId, double percentCompleted)
	{
		double reported;
		if (!achievements.TryGetValue(achievementId, out reported) || percentCompleted > reported)
		{
			achievements[achievementId] = percentCompleted;
		}
	}

	/// <summary>A leaderboard keeps the player's best score.</summary>
	public void ReportLeaderboardScore(string leaderboardId, long score)
	{
		long best;
		if (!leaderboardScores.TryGetValue(leaderboardId, out best) || score > best)
		{
			leaderboardScores[leaderboardId] = score;
		}
	}

	public void ShowAchievements()
	{
		Show("Achievements");
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		Show("Leaderboard " + (leaderboardId ?? "all"));
	}

	private void Show(string view)
	{
		shownView = view;
		Debug.Log(GetType().Name + ": shows " + view);
	}
}
