// Stand-in for the 360 payment plug-in for Android: the activity that it gives the app, reached through the Java bridge.
// No 360 account or server is reached. Its payment dialog answers through a Unity message to the game's OnPayCallBack.
// It answers unpaid: every payment is cancelled, unless a test's own call to ApproveNextPayment lets one be paid.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class Pay360Plugin
{
	/// <summary>How long the player is in the plug-in's payment dialog.</summary>
	public const float payDialogSeconds = 1f;

	/// <summary>The plug-in's error text for a payment that the player cancelled.</summary>
	public const string cancelledMessage = "Payment cancelled";

	/// <summary>The plug-in's error codes of a payment.</summary>
	const int Paid = 0, Cancelled = -1;

	static bool approveNextPayment;
	string gameObjectPath;

	/// <summary>Unity's Java class com.unity3d.player.UnityPlayer in an app built with the plug-in.</summary>
	public static class UnityPlayer
	{
		public static AndroidJavaObject currentActivity;
	}

	/// <summary>The app is built with the plug-in: its activity is the app's activity.</summary>
	public static void Install()
	{
		approveNextPayment = false;
		UnityPlayer.currentActivity = AndroidJavaObject.StandIn(new Pay360Plugin());
		AndroidJavaObject.AddJavaClass("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
	}

	/// <summary>Only tests call this: the player pays for the next payment instead of cancelling it.</summary>
	public static void ApproveNextPayment()
	{
		approveNextPayment = true;
	}

	/// <summary>The game's object at this path gets the payment results.</summary>
	public void DoInitialize(string appName, string serverNotificationUrl, string gameObjectPath)
	{
		this.gameObjectPath = gameObjectPath;
	}

	/// <summary>Shows the payment dialog; the player's answer reaches the game when the dialog closes.</summary>
	public void DoSdkPay(bool landscape, double moneyAmount, int exchangeRate, string productName, string productId, string appUserName,
		string appUserId, string appExtensionInformation1, string appExtensionInformation2, string unicomProductId, string purchaseToken, bool simulateCallbackErrors)
	{
		bool paid = approveNextPayment;
		approveNextPayment = false;
		string result = JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "error_code", paid ? Paid : Cancelled }, { "error_msg", paid ? "" : cancelledMessage }, { "purchase_token", purchaseToken }
		});
		GameObject game = GameObject.Find(gameObjectPath);
		game.GetComponent<MonoBehaviour>().StartCoroutine(Answer(game, result));
	}

	static IEnumerator Answer(GameObject game, string result)
	{
		yield return new WaitForSeconds(payDialogSeconds);
		game.SendMessage("OnPayCallBack", result);
	}
}
