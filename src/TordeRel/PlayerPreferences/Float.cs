using System;
using UnityEngine;

namespace TordeRel.PlayerPreferences
{
	/// <summary>
	/// A player preference holding a float under a key, stored in PlayerPrefs.
	/// </summary>
	public class Float
	{
		private readonly string key;
		private readonly float defaultValue;

		/// <summary>
		/// Raised with the new value on every set.
		/// </summary>
		public event Action<float> Changed;

		/// <param name="defaultValue">Read while nothing is stored under key.</param>
		public Float(string key, float defaultValue)
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		/// <summary>
		/// Setting writes the stored preference at once.
		/// </summary>
		public float value
		{
			get { return PlayerPrefs.GetFloat(key, defaultValue); }
			set
			{
				PlayerPrefs.SetFloat(key, value);
				PlayerPrefs.Save();
				if (Changed != null)
					Changed(value);
			}
		}
	}
}
