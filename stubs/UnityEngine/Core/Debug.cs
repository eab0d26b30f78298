// Stand-in for the Unity engine: logging to the console, and whether this is a development build.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	/// <summary>Writes to the console and raises Application.logMessageReceived.</summary>
	public static class Debug
	{
		/// <summary>Settable by the host: whether this is a development build; false (a release build) unless set.</summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message)
		{
			Write(LogType.Log, message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message, null);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type + ": ";
			Console.WriteLine(prefix + text);
			if (stackTrace != null)
			{
				Console.WriteLine(stackTrace);
			}
			Application.RaiseLogMessage(text, stackTrace ?? "", type);
		}
	}
}
