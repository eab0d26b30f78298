using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.GamersNetwork
{
	/// <summary>
	/// Signs the player in to the gamers network's implementations (added by _AddImplementations), reports
	/// achievements and leaderboard scores to them and shows their views. Its statics are safe to call when no
	/// GamersNetwork exists: an Initialize then waits for the instance, and nothing else happens.
	/// </summary>
	public class GamersNetwork : SingletonMonoBehaviour<GamersNetwork>
	{
		public bool disabled;
		public bool useDebugImplementation;

		public event Action OnPlayerAuthenticated;
		public event Action OnPlayerLoggedOut;

		private static bool isInitializeRequested;
		private readonly List<IGamersNetworkImplementation> implementations = new List<IGamersNetworkImplementation>();
		private bool hasImplementations;

		public bool isPlayerAuthenticated
		{
			get { return implementations.Any(i => i.isPlayerAuthenticated); }
		}

		protected override void Awake()
		{
			base.Awake();
			if (isInitializeRequested)
			{
				isInitializeRequested = false;
				StartCoroutine(Authenticate());
			}
		}

		/// <summary>Signs the player in, in the next frame, once the creator has configured the instance.</summary>
		public static void Initialize()
		{
			if (DoesInstanceExist())
			{
				Instance.StartCoroutine(Instance.Authenticate());
			}
			else
			{
				isInitializeRequested = true;
			}
		}

		private IEnumerator Authenticate()
		{
			yield return null;
			if (disabled)
			{
				yield break;
			}
			if (!hasImplementations)
			{
				hasImplementations = _AddImplementations() == GamersNetworkError.Success;
			}
			foreach (var implementation in implementations)
			{
				implementation.Authenticate(OnAuthenticated);
			}
		}

		private void OnAuthenticated(bool isAuthenticated)
		{
			if (isAuthenticated && OnPlayerAuthenticated != null)
			{
				OnPlayerAuthenticated();
			}
		}

		public static void Logout()
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			foreach (var implementation in Instance.implementations)
			{
				implementation.Logout();
			}
			if (Instance.OnPlayerLoggedOut != null)
			{
				Instance.OnPlayerLoggedOut();
			}
		}

		protected virtual GamersNetworkError _AddImplementations()
		{
			return GamersNetworkError.NotAvailable;
		}

		protected void AddImplementation(IGamersNetworkImplementation implementation)
		{
			implementations.Add(implementation);
		}

		/// <summary>The implementations the player is signed in to; none without an instance.</summary>
		private static IEnumerable<IGamersNetworkImplementation> Authenticated()
		{
			if (!DoesInstanceExist())
			{
				return new IGamersNetworkImplementation[0];
			}
			return Instance.implementations.Where(i => i.isPlayerAuthenticated).ToArray();
		}

		public static void ReportAchievement(string achievementId, double percentCompleted)
		{
			foreach (var implementation in Authenticated())
			{
				implementation.ReportAchievement(achievementId, percentCompleted);
			}
		}

		public static void ReportLeaderboardScore(string leaderboardId, long score)
		{
			foreach (var implementation in Authenticated())
			{
				UnityEngine.Debug.Log("Leaderboard " + leaderboardId + " score reported: " + score);
				implementation.ReportLeaderboardScore(leaderboardId, score);
			}
		}

		public static void ShowAchievements()
		{
			foreach (var implementation in Authenticated())
			{
				implementation.ShowAchievements();
			}
		}

		/// <summary>Shows one leaderboard, or all of them for a null id.</summary>
		public static void ShowLeaderboard(string leaderboardId)
		{
			foreach (var implementation in Authenticated())
			{
				implementation.ShowLeaderboard(leaderboardId);
			}
		}
	}

	public enum GamersNetworkError
	{
		Success,
		NotAvailable
	}
}
