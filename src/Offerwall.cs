/*
 * Credits coins from offerwall rewards to the player's profile. Once its services are ready, it
 * replays rewards the ad provider already holds and then handles each new reward event. A
 * coroutine handles each reward: it adds only the growth of the reward's cumulative total, saves
 * the profile and raises receivedCoins. ConfirmReceivedCoins clears receivedCoins, and every
 * change notifies listeners through SetChanged.
 */
using System.Collections;
using TordeRel.AdProvider;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;

public class Offerwall : InitializationBehaviour
{
	private Profile profile;
	private ProfileSerializer profileSerializer;
	private ProfileStorage profileStorage;
	private StuntsTracker stuntsTracker;

	private bool _isAvailable = true;

	[CheatGuiDisplayable]
	public bool isAvailable
	{
		get { return _isAvailable && AdProvider.IsOfferwallAvailable(); }
	}

	public int receivedCoins { get; private set; }

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<Profile>(out profile),
			GetService<ProfileSerializer>(out profileSerializer),
			GetService<ProfileStorage>(out profileStorage),
			GetService<StuntsTracker>(out stuntsTracker));

		// Replaying before subscribing lets rewards reported before this component woke still be
		// credited; repeats are harmless because crediting compares cumulative totals.
		foreach (var playerReward in AdProvider.playerRewardsReceived)
			OnCoinsReceived(playerReward);

		AdProvider.OnRewardPlayer += OnCoinsReceived;
	}

	protected override void OnDestroyEx()
	{
		AdProvider.OnRewardPlayer -= OnCoinsReceived;

		base.OnDestroyEx();
	}

	private void OnCoinsReceived(PlayerReward playerReward)
	{
		StartCoroutine(_OnCoinsReceived(playerReward));
	}

	private IEnumerable _OnCoinsReceived(PlayerReward playerReward)
	{
		yield return new WaitForSeconds(0.5f);

		var newCoins = playerReward.amount;
		var newTotalCoins = playerReward.totalAmount;

		var previousTotalCoins = profile.totalOfferwallCoins;

		// The credit comes from totals, not from amount: a stored total of 100 and a reward total
		// of 150 add 50, and a replayed reward with total 150 gives 0 and stops below.
		var deltaTotalCoins = 0;
		if (newTotalCoins > previousTotalCoins) // rule out a Post/Get race condition? (should never occur)
			deltaTotalCoins = newTotalCoins - previousTotalCoins;

		Debug.Log("Offerwall: Received coins = " + newCoins + ", total = " + newTotalCoins + " (currently " + previousTotalCoins + "). Adding " + deltaTotalCoins + " of the received coins.");
		if (deltaTotalCoins <= 0)
			yield break;

		profile.coins += deltaTotalCoins;
		profile.totalOfferwallCoins = newTotalCoins;
		profile.offerwallReceivedCount += 1;

		byte[] data;
		// Storage is written only when serialization succeeds; the in-memory profile changes stay
		// either way.
		if (profile.Serialize(profileSerializer, out data))
			profileStorage.Write(data);

		receivedCoins += deltaTotalCoins;

		stuntsTracker.TrackOfferwallCoinsGained(deltaTotalCoins);

		SetChanged();
	}

	public void ConfirmReceivedCoins()
	{
		receivedCoins = 0;
		SetChanged();
	}

	[CheatGuiInvokable]
	private void ReceiveCoins(int coins, int totalCoins)
	{
		OnCoinsReceived(new PlayerReward(string.Empty, coins, totalCoins));
	}

	[CheatGuiInvokable]
	private void ToggleAvailability()
	{
		_isAvailable = !_isAvailable;
		SetChanged();
	}
}
