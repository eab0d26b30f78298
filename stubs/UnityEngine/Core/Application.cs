// Stand-in for the Unity engine: the application, its platform, paths and level loading.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		English = 10
	}

	public enum NetworkReachability
	{
		NotReachable = 0
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string persistentDataPathValue;

		/// <summary>Settable by the host; default LinuxPlayer.</summary>
		public static RuntimePlatform platform { get; set; }

		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>Settable by the host; default English.</summary>
		public static SystemLanguage systemLanguage { get; set; }

		/// <summary>Settable by the host; default NotReachable (there is no network).</summary>
		public static NetworkReachability internetReachability { get; set; }

		public static int targetFrameRate { get; set; }

		public static string loadedLevelName { get; internal set; }

		public static int loadedLevel { get; internal set; }

		/// <summary>Settable by the host; defaults to $PERSISTENT_DATA_PATH or a folder under the temp path (created on first use).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (persistentDataPathValue == null)
				{
					string fromEnvironment = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					persistentDataPathValue = string.IsNullOrEmpty(fromEnvironment)
						? Path.Combine(Path.GetTempPath(), "unity-stand-in", "persistent")
						: fromEnvironment;
				}
				Directory.CreateDirectory(persistentDataPathValue);
				return persistentDataPathValue;
			}
			set { persistentDataPathValue = value; }
		}

		public static event LogCallback logMessageReceived;

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers != null)
			{
				handlers(condition, stackTrace, type);
			}
		}

		/// <summary>Loads the scene registered with Host.RegisterScene at the end of the current frame.</summary>
		public static void LoadLevel(string name)
		{
			Host.RequestScene(name);
		}

		/// <summary>Logs and sets Host.quitRequested; the host decides when to stop.</summary>
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.quitRequested = true;
		}

		static Application()
		{
			Reset();
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.LinuxPlayer;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.NotReachable;
			targetFrameRate = -1;
			loadedLevelName = "";
			loadedLevel = 0;
		}

		/// <summary>There is no browser or store app here: the URL is only kept (and logged) for the host to read.</summary>
		public static string openedURL { get; private set; }

		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.WriteLine("Application.OpenURL " + url);
		}
	}
}
