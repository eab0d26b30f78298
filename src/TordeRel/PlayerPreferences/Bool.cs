using System;
using UnityEngine;

namespace TordeRel.PlayerPreferences
{
	/// <summary>
	/// A player preference holding a bool under a key, stored in PlayerPrefs as the int 1 or 0.
	/// </summary>
	public class Bool
	{
		private readonly string key;
		private readonly bool defaultValue;

		/// <summary>
		/// Raised with the new value on every set.
		/// </summary>
		public event Action<bool> Changed;

		/// <param name="defaultValue">Read while nothing is stored under key.</param>
		public Bool(string key, bool defaultValue)
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		/// <summary>
		/// Setting writes the stored preference at once.
		/// </summary>
		public bool value
		{
			get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
			set
			{
				PlayerPrefs.SetInt(key, value ? 1 : 0);
				PlayerPrefs.Save();
				if (Changed != null)
					Changed(value);
			}
		}
	}
}
