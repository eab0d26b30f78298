// Stand-in for the Supersonic ads and offer wall plug-in: no ad server is reached and nothing is shown. The agent
// counts the interstitials and offer walls it is asked to show; offer-wall credits come only from AddOfferwallCredits,
// which only a test calls (the offer network's server granting coins for a completed offer). The player's running
// total of credits and the credits granted but not yet fetched are the server's, kept across runs in a file of the
// persistent data folder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Supersonic
{
	private static readonly Supersonic agent = new Supersonic();

	public static Supersonic Agent
	{
		get { return agent; }
	}

	public bool isStarted { get; private set; }
	public int interstitialsShown { get; private set; }
	public int offerwallsShown { get; private set; }

	private bool isOfferwallInitialized;
	private int pendingCredits;
	private int totalCredits;

	/// <summary>The server's record of the player: the running total of credits, then the credits granted but not yet fetched.</summary>
	private static string totalCreditsPath
	{
		get { return Path.Combine(Application.persistentDataPath, "SupersonicTotalCredits.txt"); }
	}

	/// <summary>A new session of the plug-in: nothing is initialized or shown yet in it; the player's total and unfetched credits stay.</summary>
	public void start()
	{
		isStarted = true;
		isOfferwallInitialized = false;
		interstitialsShown = 0;
		offerwallsShown = 0;
		string[] kept = File.Exists(totalCreditsPath) ? File.ReadAllLines(totalCreditsPath) : new[] { "0", "0" };
		totalCredits = int.Parse(kept[0]);
		pendingCredits = int.Parse(kept[1]);
	}

	private void KeepCredits()
	{
		File.WriteAllLines(totalCreditsPath, new[] { totalCredits.ToString(), pendingCredits.ToString() });
	}

	public void onPause()
	{
	}

	public void onResume()
	{
	}

	public void initOfferwall(string appKey, string userId)
	{
		isOfferwallInitialized = true;
		SupersonicEvents.Raise(SupersonicEvents.onOfferwallInitSuccessEvent);
	}

	public void initRewardedVideo(string appKey, string userId)
	{
	}

	/// <summary>The stand-in always has an interstitial ready once initialized.</summary>
	public void initInterstitial(string appKey, string userId)
	{
		SupersonicEvents.Raise(SupersonicEvents.onInterstitialInitSuccessEvent);
		if (SupersonicEvents.onInterstitialAvailabilityEvent != null)
		{
			SupersonicEvents.onInterstitialAvailabilityEvent(true);
		}
	}

	public void showInterstitial()
	{
		interstitialsShown++;
	}

	public bool isOfferwallAvailable()
	{
		return isStarted && isOfferwallInitialized;
	}

	public void showOfferwall()
	{
		offerwallsShown++;
		SupersonicEvents.Raise(SupersonicEvents.onOfferwallOpenedEvent);
		SupersonicEvents.Raise(SupersonicEvents.onOfferwallClosedEvent);
	}

	/// <summary>Hands the credits granted since the last request to the credited event, with the running total.</summary>
	public void getOfferwallCredits()
	{
		if (pendingCredits <= 0 || SupersonicEvents.onOfferwallAdCreditedEvent == null)
		{
			return;
		}
		totalCredits += pendingCredits;
		var credits = new Dictionary<string, object> { { "credits", pendingCredits }, { "totalCredits", totalCredits } };
		pendingCredits = 0;
		KeepCredits();
		SupersonicEvents.onOfferwallAdCreditedEvent(credits);
	}

	/// <summary>Only a test calls this: the offer network grants credits, fetched by the next getOfferwallCredits.</summary>
	public void AddOfferwallCredits(int credits)
	{
		pendingCredits += credits;
		KeepCredits();
	}
}

public class SupersonicConfig
{
	public static readonly SupersonicConfig Instance = new SupersonicConfig();

	public void setClientSideCallbacks(bool enabled)
	{
	}
}

/// <summary>Why the plug-in failed; the stand-in never fails, so it raises none.</summary>
public class SupersonicError
{
}
