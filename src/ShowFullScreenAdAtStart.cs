/*
 * Once the application service is available, shows either a promotion or a fullscreen ad at the
 * configured location, chosen by isPromo.
 */
using System.Collections;
using TordeRel.AdProvider;
using TordeRel;
using UnityEngine;

public class ShowFullScreenAdAtStart : InitializationBehaviour
{
	public AdLocation location;
	public bool isPromo;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<BridgeConstructorApplication>());

		Debug.Log("ShowFullScreenAdAtStart");
		if (isPromo)
			AdProvider.ShowPromotion(location);
		else
			AdProvider.ShowFullscreenAd(location);
	}
}
