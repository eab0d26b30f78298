// Stand-in for the Prime31 Google Play billing plug-in: the object that hands the store's answers to the game.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store's answers arrive here, each on a frame after its call, and are raised as these events.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;

	static GoogleIABManager instance;
	readonly List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();

	/// <summary>Raises an answer on the first frame at least the given seconds from now.</summary>
	internal static void Answer(float delay, Action raise)
	{
		if (instance == null)
		{
			var host = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(host);
			instance = host.AddComponent<GoogleIABManager>();
		}
		instance.answers.Add(new KeyValuePair<float, Action>(Time.unscaledTime + delay, raise));
	}

	/// <summary>Drops the answers not yet given, as when the billing service is unbound.</summary>
	internal static void Stop()
	{
		if (instance != null)
			instance.answers.Clear();
	}

	void Update()
	{
		var due = answers.FindIndex(a => a.Key <= Time.unscaledTime);
		if (due >= 0)
		{
			var answer = answers[due].Value;
			answers.RemoveAt(due);
			answer();
		}
	}
}
