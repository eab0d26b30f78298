using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>The store's log: its messages go to the engine's log.</summary>
	public static class Logger
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void LogError(string message)
		{
			Debug.LogError(message);
		}
	}
}
