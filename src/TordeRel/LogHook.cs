using System;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// Relays the engine's log messages, except those matching an exclude filter.
	/// </summary>
	public static class LogHook
	{
		private static readonly List<KeyValuePair<string, bool>> excludeFilters = new List<KeyValuePair<string, bool>>();
		private static Action<string, string, LogType> onUnityLog;

		public static event Action<string, string, LogType> OnUnityLog
		{
			add
			{
				if (onUnityLog == null)
				{
					Application.logMessageReceived += Relay;
				}
				onUnityLog += value;
			}
			remove
			{
				onUnityLog -= value;
				if (onUnityLog == null)
				{
					Application.logMessageReceived -= Relay;
				}
			}
		}

		/// <summary>
		/// Messages equal to text, or containing it when isSubstring is set, are no longer relayed.
		/// </summary>
		public static void AddExcludeFilter(string text, bool isSubstring)
		{
			excludeFilters.Add(new KeyValuePair<string, bool>(text, isSubstring));
		}

		private static void Relay(string condition, string stackTrace, LogType type)
		{
			foreach (var filter in excludeFilters)
			{
				if (filter.Value ? condition.Contains(filter.Key) : condition == filter.Key)
				{
					return;
				}
			}
			var handler = onUnityLog;
			if (handler != null)
			{
				handler(condition, stackTrace, type);
			}
		}
	}
}
