// Stand-in for the Supersonic ads and offer wall plug-in: the events that the plug-in raises to the game.
using System;
using System.Collections.Generic;

public static class SupersonicEvents
{
	public static Action onOfferwallInitSuccessEvent;
	public static Action onOfferwallClosedEvent;
	public static Action onOfferwallOpenedEvent;
	public static Action<SupersonicError> onOfferwallInitFailEvent;
	public static Action<SupersonicError> onOfferwallShowFailEvent;
	public static Action<SupersonicError> onGetOfferwallCreditsFailEvent;
	public static Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
	public static Action onInterstitialInitSuccessEvent;
	public static Action<SupersonicError> onInterstitialInitFailEvent;
	public static Action<bool> onInterstitialAvailabilityEvent;

	internal static void Raise(Action handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
