/*
 * Each method reports one kind of event to one back end, and GetImplementationFeatures returns a
 * TrackerImplementationFeatures value describing what that back end supports.
 */
using System;
using System.Collections.Generic;

namespace TordeRel.Tracker
{
	/// <summary>
	/// A tracking back end; the Tracker hands every event to each enabled implementation.
	/// </summary>
	public interface ITrackerImplementation
	{
		void Initialize(string appVersion);
		void TrackLogon(string userId);
		void TrackError(string errorId, string message);
		void TrackEvent(string eventName);
		void TrackEvent(string eventName, Dictionary<string, string> parameters);
		/// <summary>
		/// Real-money purchases pass the price as a float together with a currency code, while
		/// virtual amounts are whole numbers.
		/// </summary>
		void TrackPurchaseVirtualCurrencyForRealMoney(int virtualAmount, string virtualCurrencyName, float purchaseCosts, string purchaseCurrencyCode, string paymentType);
		void TrackPurchaseVirtualGoodForRealMoney(string virtualGoodName, float purchaseCosts, string purchaseCurrencyCode, string paymentType);
		void TrackPurchaseVirtualGoodForVirtualCurrency(string virtualGoodName, int virtualCurrencyAmount, string virtualCurrencyName, bool consumable, int quantity);
		void TrackPlayerProgress(int level);
		TrackerImplementationFeatures GetImplementationFeatures();
		/// <summary>
		/// The interface only registers the callback; when or whether it is called is left to each
		/// implementation.
		/// </summary>
		void RegisterCampaignInfoCallback(Action<CampaignInfo> campaignInfoCallback);
	}
}
