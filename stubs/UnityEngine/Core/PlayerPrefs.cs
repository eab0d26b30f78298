// Stand-in for the Unity engine: player preferences, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Values are loaded from "PlayerPrefs.txt" on first use (and again if persistentDataPath changed) and written on
	/// every change and on Save, so they survive a restart of the process. One line per key: type, key, value, with key
	/// and value in base 64.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static void EnsureLoaded()
		{
			string path = FilePath;
			if (path == loadedFrom)
			{
				return;
			}
			loadedFrom = path;
			values.Clear();
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Decode(parts[1]);
				string text = Decode(parts[2]);
				switch (parts[0])
				{
					case "i":
						values[key] = int.Parse(text, CultureInfo.InvariantCulture);
						break;
					case "f":
						values[key] = float.Parse(text, CultureInfo.InvariantCulture);
						break;
					default:
						values[key] = text;
						break;
				}
			}
		}

		static string Encode(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		static string Decode(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}

		/// <summary>Forgets the loaded values, so the next access reads the file again (Host.Reset).</summary>
		internal static void Reset()
		{
			loadedFrom = null;
			values.Clear();
		}

		public static void Save()
		{
			EnsureLoaded();
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(type + "\t" + Encode(pair.Key) + "\t" + Encode(text));
			}
			File.WriteAllLines(FilePath, lines);
		}

		static void Set(string key, object value)
		{
			EnsureLoaded();
			values[key] = value;
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			EnsureLoaded();
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void DeleteAll()
		{
			EnsureLoaded();
			values.Clear();
			Save();
		}
	}
}
