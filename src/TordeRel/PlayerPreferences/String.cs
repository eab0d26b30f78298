using System;
using UnityEngine;

namespace TordeRel.PlayerPreferences
{
	/// <summary>
	/// A player preference holding a string under a key, stored in PlayerPrefs.
	/// </summary>
	public class String
	{
		private readonly string key;
		private readonly string defaultValue;

		/// <summary>
		/// Raised with the new value on every set.
		/// </summary>
		public event Action<string> Changed;

		/// <param name="defaultValue">Read while nothing is stored under key.</param>
		public String(string key, string defaultValue)
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		/// <summary>
		/// Setting writes the stored preference at once.
		/// </summary>
		public string value
		{
			get { return PlayerPrefs.GetString(key, defaultValue); }
			set
			{
				PlayerPrefs.SetString(key, value);
				PlayerPrefs.Save();
				if (Changed != null)
					Changed(value);
			}
		}
	}
}
