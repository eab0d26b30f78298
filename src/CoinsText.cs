/*
 * Shows the profile's coin count as the localized LC_Coins text, then a colon, a space and the
 * number.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinsText : UIText<Profile>
{
    private Localizer localizer;

    protected override IEnumerable AwakeEx()
    {
        return
			WaitAll(
				base.AwakeEx(),
				GetService<Localizer>(out localizer)
			);
    }

    protected override string GetText(Profile profile)
	{
		return localizer.Text("LC_Coins") + ": " + profile.coins;
	}
}
