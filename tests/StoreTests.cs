/*
 * Drives the in-app shop end to end against simulated stores. GoogleIAB, Pay360Plugin and PXInapp
 * each hold a scripted answer for the next purchase or query, and Host.RunSeconds lets their
 * dialog time pass so that the answer arrives. Results are read from the Profile service, from the
 * shop's labels and from the windows that a purchase opens. Play.Start returns the save folder,
 * and Play.Restart reuses it to check what survives a new start, a lost profile or an emptied
 * save.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using TordeRel.InAppStore;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Prefix of every shop entry path; entries such as CoinPackageN/Coins, Cost and Buy are
	/// appended to it.
	/// </summary>
	const string shop = "MainMenuGUI/Shop/Content/";

	/// <summary>
	/// Looked up on every read, so after Play.Restart it returns the new run's profile, not the one
	/// from before the restart.
	/// </summary>
	static Profile profile
	{
		get { return Play.The<Profile>(); }
	}

	static void OpenShop()
	{
		// The shop must be open before any Buy button below can be clicked.
		Play.Click("MainMenuGUI/OpenShop");
	}

	[Fact]
	public void ShopListsEachCoinPackageWithItsCoinsAndTheStoresPrice()
	{
		Play.Start();
		OpenShop();

		Assert.Equal("1000 Coins", Play.TextAt(shop + "CoinPackage1/Coins"));
		Assert.Equal("$0.99", Play.TextAt(shop + "CoinPackage1/Cost"));
		Assert.Equal("7000 Coins", Play.TextAt(shop + "CoinPackage3/Coins"));
		Assert.Equal("$4.99", Play.TextAt(shop + "CoinPackage3/Cost"));
		Assert.Equal("Upgrade to premium for $2.99", Play.TextAt(shop + "PremiumUpgrade/Shown/Cost"));
	}

	/// <summary>
	/// Simulates time in the background. While the host is paused, one frame gets a delta of the
	/// whole absence, for example 200 s for Background(200f). The normal 1/60 s step is then
	/// restored, and three frames let the game react to the resume.
	/// </summary>
	static void Background(float seconds)
	{
		Host.Pause(true);
		Host.frameDeltaTime = seconds;
		Host.RunFrame();
		Host.frameDeltaTime = 1f / 60f;
		Host.Pause(false);
		Host.RunFrames(3);
	}

	[Fact]
	public void PricesAreAskedFromTheStoreAgainAfterALongPause()
	{
		Play.Start();
		// The store's next answer for coinpackage1 is a localized euro price with a thousands dot
		// and a decimal comma, plus a new coin label.
		GoogleIAB.AddProduct("coinpackage1", "1200 Coins", "", 0, "1.234,56 €", "EUR");

		// After 60 s away the price is not asked again, so the dollar price stays.
		Background(60f);
		OpenShop();
		Assert.Equal("$0.99", Play.TextAt(shop + "CoinPackage1/Cost"));

		Background(200f);
		// After 200 s the store was asked again. "1.234,56 €" parses to 1234.56, and the net
		// revenue is 1234.56 / 1.19 ≈ 1037.45, times 0.7 ≈ 726.2118, kept as 726.21.
		Assert.Equal(1234.56, Play.The<Configuration>().coinPackageConfigurations[0].cost.Value, 2);
		// Less the VAT of 19 % and the store's 30 %, truncated to cents.
		Assert.Equal(726.21, InAppStore.GetProduct("CoinPackage1").info.netRevenue, 2);
		// The open shop keeps its old labels; reloading the menu builds them from the new answer.
		Application.LoadLevel(Boot.MainMenuScene);
		Host.RunFrames(3);
		OpenShop();
		Assert.Equal("1.234,56 €", Play.TextAt(shop + "CoinPackage1/Cost"));
		Assert.Equal("1200 Coins", Play.TextAt(shop + "CoinPackage1/Coins"));
	}

	[Fact]
	public void APaidCoinPackageAddsItsCoinsOnceTheStoreReportsIt()
	{
		string save = Play.Start();
		OpenShop();
		// Baseline read after the shop opens; every later expectation is relative to it.
		int coins = profile.coins;

		GoogleIAB.ApproveNextPurchase();
		Play.Click(shop + "CoinPackage2/Buy");
		// The purchase is pending: a progress window shows, and no coins move until the store
		// answers.
		Assert.True(Play.At("MainMenuGUI/PurchaseInProgressWindow/Content") != null);
		Assert.Equal(coins, profile.coins);

		// Package 2 adds 3500 coins and counts as the first package bought.
		Host.RunSeconds(GoogleIAB.purchaseDialogSeconds);
		Assert.Equal(coins + 3500, profile.coins);
		Assert.Equal(1, profile.coinPackagesPurchased);
		Play.Click("MainMenuGUI/CoinsPurchasedWindow/Content/Ok");
		Assert.Null(GameObject.Find("MainMenuGUI/CoinsPurchasedWindow/Content"));

		// Paid, but the game stopped before the store answered: the next start gets the coins.
		GoogleIAB.ApproveNextPurchase();
		Play.Click(shop + "CoinPackage1/Buy");
		// The restart comes before the dialog time has passed; the unfinished purchase is
		// delivered at start and adds package 1's 1000 coins.
		Play.Restart(save);
		Assert.Equal(coins + 3500 + 1000, profile.coins);
		Assert.Equal(2, profile.coinPackagesPurchased);
	}

	[Fact]
	public void ACancelledOrUnverifiedPurchaseAddsNothing()
	{
		Play.Start();
		OpenShop();
		int coins = profile.coins;

		// There is no ApproveNextPurchase, so the store answers with a failure.
		Play.Click(shop + "CoinPackage1/Buy");
		Host.RunSeconds(GoogleIAB.purchaseDialogSeconds);

		Assert.Equal(coins, profile.coins);
		Assert.Equal("Purchase failed!", Play.TextAt("MainMenuGUI/PurchaseErrorWindow/Content/Message/Text"));
		Play.Click("MainMenuGUI/PurchaseErrorWindow/Content/Ok");
		Assert.Null(GameObject.Find("MainMenuGUI/PurchaseErrorWindow/Content"));

		// A purchase that the app's key does not verify adds nothing and marks the player as a cheater.
		Play.The<GoogleInAppStoreImplementation>().GoogleBilling_PublicKey = Convert.ToBase64String(RSA.Create().ExportSubjectPublicKeyInfo());
		// A freshly generated RSA key replaces the app's billing key, so the store's signature
		// can't verify against it.
		GoogleIAB.ApproveNextPurchase();
		Play.Click(shop + "CoinPackage1/Buy");
		Host.RunSeconds(GoogleIAB.purchaseDialogSeconds);
		Assert.Equal(coins, profile.coins);
		Assert.True(Play.The<CheatingObserver>().IsCheater);
		// The failed verification must also end the purchase, or no later purchase could start.
		Assert.False(Play.The<Purchaser>().isPurchasing);

		// A store that can't take the purchase leaves no purchase in progress, so a later one can start.
		InAppStore.DeInitialize();
		// With the store deinitialized, the click fails at once and opens no progress window.
		Play.Click(shop + "CoinPackage1/Buy");
		Assert.False(Play.The<Purchaser>().isPurchasing);
		Assert.Null(GameObject.Find("MainMenuGUI/PurchaseInProgressWindow/Content"));
	}

	[Fact]
	public void ThePremiumUpgradeUpgradesTheFreeEditionAndIsRestoredAfterAReinstall()
	{
		string save = Play.Start();
		const string conditions = "MainMenuGUI/LevelPackageSelection/Content/Packages/Content/Campaign2/Locked/Shown/UnlockConditions";
		Play.Open("LevelPackageSelection");
		// In the free edition the second campaign is offered for coins.
		Assert.Equal("Unlock this campaign with coins.", Play.TextAt(conditions));
		OpenShop();

		GoogleIAB.ApproveNextPurchase();
		Play.Click(shop + "PremiumUpgrade/Shown/Buy");
		Host.RunSeconds(GoogleIAB.purchaseDialogSeconds);
		// After the upgrade the flag is set, the shop shows Premium instead of the offer, and
		// campaign 2 unlocks by finishing campaign 1 instead of by coins.
		Assert.True(profile.isFreeVersionWithPremiumUpgrade);
		Assert.True(Play.At("MainMenuGUI/PremiumUpgradePurchasedWindow/Content") != null);
		Assert.True(Play.Shows(shop + "Premium"));
		Assert.False(Play.Shows(shop + "PremiumUpgrade"));
		Play.Open("LevelPackageSelection");
		Assert.Equal("Finish the previous campaign to unlock this one.", Play.TextAt(conditions));

		// The save folder is emptied as after a reinstall, so the flag can only come back from the
		// store at the next start.
		Directory.Delete(save, true);
		Directory.CreateDirectory(save);
		Play.Restart(save);

		Assert.True(profile.isFreeVersionWithPremiumUpgrade);
	}

	[Fact]
	public void AnUpgradeThatArrivesWhileThePackagesAreShownTurnsTheCoinOfferIntoAnUnlock()
	{
		const string entry = "MainMenuGUI/LevelPackageSelection/Content/Packages/Content/Campaign2/";
		Play.Start();
		// Progress of an earlier run: the first campaign is finished.
		foreach (Level level in Play.The<Levels>().levelPackages[0].levels)
		{
			// With the first package passed, campaign 2 becomes unlockable by progress once the
			// upgrade lands.
			level.isPassed = true;
		}
		OpenShop();

		// The store answers while the player is back at the packages.
		GoogleIAB.ApproveNextPurchase();
		// The purchase starts and the shop is left at once, so the store's answer arrives while
		// the package screen is shown.
		Play.Tap(shop + "PremiumUpgrade/Shown/Buy");
		Play.Tap(shop + "Back");
		Host.RunSeconds(0.2f);
		// The short waits let the screen transitions finish before the next tap.
		Play.Tap("MainMenuGUI/Title/Content/Play");
		Host.RunSeconds(0.5f);
		// Before the dialog time passes, the campaign still offers the coin purchase.
		Assert.NotNull(GameObject.Find(entry + "Locked/Shown/Buy/Button"));
		Assert.Null(GameObject.Find(entry + "Locked/Shown/Unlock/Button"));

		// When the answer arrives, the shown entry switches to Unlock without the screen being
		// reopened.
		Host.RunSeconds(GoogleIAB.purchaseDialogSeconds);
		Assert.Null(GameObject.Find(entry + "Locked/Shown/Buy/Button"));
		Assert.NotNull(GameObject.Find(entry + "Locked/Shown/Unlock/Button"));
	}

	[Fact]
	public void ARememberedPremiumUpgradeIsKeptWhenTheStoreCantBeAsked()
	{
		string save = Play.Start();
		OpenShop();
		GoogleIAB.ApproveNextPurchase();
		Play.Click(shop + "PremiumUpgrade/Shown/Buy");
		Host.RunSeconds(GoogleIAB.purchaseDialogSeconds);

		// The profile is lost, and at the next start the store can't be reached.
		File.Delete(Path.Combine(save, "Profile.bytes"));
		// Only Profile.bytes is removed and the rest of the save folder stays, while the store
		// query at start fails; the upgrade can only come from what the save still holds.
		GoogleIAB.FailNextQuery();
		Play.Restart(save);
		OpenShop();

		Assert.True(profile.isFreeVersionWithPremiumUpgrade);
		Assert.True(Play.Shows(shop + "Premium"));
	}

	[Fact]
	public void OnPay360APaidCoinPackageAddsItsCoinsAndACancelledOneNothing()
	{
		// The variable is set before Play.Start and cleared in finally, so the other tests keep
		// the default store.
		Environment.SetEnvironmentVariable("PAYMENT_PROVIDER", "Pay360");
		try
		{
			Play.Start();
			OpenShop();
			// Expected balance after package 2's 3500 coins.
			int coins = profile.coins + 3500;
			Pay360Plugin.ApproveNextPayment();
			Play.Click(shop + "CoinPackage2/Buy");
			Host.RunSeconds(Pay360Plugin.payDialogSeconds);
			Assert.Equal(coins, profile.coins);
			Assert.False(Play.The<Purchaser>().isPurchasing);
			Play.Click("MainMenuGUI/CoinsPurchasedWindow/Content/Ok");

			// Without ApproveNextPayment this payment is cancelled; only a log line ending with
			// the plugin's cancel message shows it.
			Play.Click(shop + "CoinPackage1/Buy");
			Host.RunSeconds(Pay360Plugin.payDialogSeconds);
			Assert.Contains(Play.log, line => line.EndsWith("failed: " + Pay360Plugin.cancelledMessage));
			Assert.Equal(coins, profile.coins);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PAYMENT_PROVIDER", null);
		}
	}

	[Fact]
	public void TheSmsBillingDemoShowsItsProductsAndGivesArrowsOnlyForAPaidSms()
	{
		Play.Start();
		Application.LoadLevel(Boot.PixtelDemoScene);
		Host.RunFrames(2);
		// The labels must match the demo's button texts exactly, and waiting 0.1 s past smsSeconds
		// makes sure the SMS answer has arrived.
		void BuyTenArrows()
		{
			GUI.Click("Acheter 10 flèches pour 0,99 €\n[EN:Purchase 10 arrows for 0,99 €]");
			Host.RunFrame();
			GUI.Click("CONFIRMER\n[EN:CONFIRM]");
			Host.RunSeconds(PXInapp.smsSeconds + 0.1f);
		}

		// Without approval the SMS fails, and the arrow count in PlayerPrefs stays 0.
		BuyTenArrows();
		Assert.Contains("[EN:The purchase of 10 arrows failed !]\n", GUI.shownTexts);
		Assert.Equal(0, PlayerPrefs.GetInt("arrow"));

		// The demo goes back to its menu so that the purchase button is shown again.
		GUI.Click("MENU\n[EN:MENU]");
		Host.RunFrame();
		PXInapp.ApproveNextPayment();
		BuyTenArrows();
		Assert.Contains("[EN:Payment is accepted\nYou now have 10 additionnal arrows]\n", GUI.shownTexts);
		Assert.Equal(10, PlayerPrefs.GetInt("arrow"));
	}
}
