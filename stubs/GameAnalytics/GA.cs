// Stand-in for the GameAnalytics plug-in: events are put in its queue as the plug-in does, but there is no server,
// so the queue is never sent; it only holds what the game tracked.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The error, design and business objects of GA.API each turn a call into a Hashtable of its values
/// and append it, with its category, to GA_Queue.items; AddItem does not read its stack argument.
/// </summary>
public static class GA
{
	public static class SettingsGA
	{
		public static string GameKey;
		public static string SecretKey;
		public static string Build;
		public static bool DebugMode;
		public static float SubmitInterval;
	}

	public static class API
	{
		public static readonly GA_Error Error = new GA_Error();
		public static readonly GA_Design Design = new GA_Design();
		public static readonly GA_Business Business = new GA_Business();
	}

	public static void InitAPI()
	{
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}

public class GA_Error
{
	public enum SeverityType { debug, warning, error, critical }

	public void NewEvent(SeverityType severity, string message)
	{
		GA_Queue.AddItem(new Hashtable { { "severity", severity.ToString() }, { "message", message } }, GA_Submit.CategoryType.GA_Error, false);
	}
}

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		GA_Queue.AddItem(new Hashtable { { "event_id", eventName } }, GA_Submit.CategoryType.GA_Event, false);
	}

	public void NewEvent(string eventName, float value)
	{
		GA_Queue.AddItem(new Hashtable { { "event_id", eventName }, { "value", value } }, GA_Submit.CategoryType.GA_Event, false);
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		GA_Queue.AddItem(new Hashtable { { "event_id", eventName }, { "currency", currency }, { "amount", amount } }, GA_Submit.CategoryType.GA_Purchase, false);
	}
}

public static class GA_Submit
{
	public enum CategoryType { GA_User, GA_Event, GA_Error, GA_Purchase }
}

public static class GA_Queue
{
	public static readonly List<KeyValuePair<GA_Submit.CategoryType, Hashtable>> items = new List<KeyValuePair<GA_Submit.CategoryType, Hashtable>>();

	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack)
	{
		items.Add(new KeyValuePair<GA_Submit.CategoryType, Hashtable>(type, parameters));
	}
}

public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk, InstallPublisher,
		InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID
	}

	/// <summary>The field names sent for each field type: the type's name in lower case.</summary>
	public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>();

	static GA_ServerFieldTypes()
	{
		foreach (FieldType type in Enum.GetValues(typeof(FieldType)))
		{
			Fields[type] = type.ToString().ToLowerInvariant();
		}
	}
}
